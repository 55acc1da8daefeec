/*
 * Gives a Communicator a UDP transport. Set, which the constructor calls, binds one datagram
 * socket and starts a receive loop that delivers each datagram to ReceiveDataFromRemote.
 * MessageBagParsed stamps incoming bags with the sender's endpoint. Outgoing bags go to their own
 * RemoteIPEndPoint, which SendMessageBag passes to SendDataToRemote through a field set under the
 * send lock. Any receive or send failure calls CloseCore, which clears the socket and the open
 * flag so that Set can bind again.
 */
namespace Selnetix.Communication.Sockets
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using Selnetix.Comm;

    public abstract class UdpCommunicator<TMessageBagHead, TMessageBag> : Communicator<TMessageBagHead, TMessageBag>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : UdpMessageBag<TMessageBagHead>, new()
    {
        /// <summary>
        /// Destination of the bag currently being sent. SendMessageBag writes it and
        /// SendDataToRemote reads it.
        /// </summary>
        private IPEndPoint RemoteIPEndPointAcceptingMsg { get; set; }

        /// <summary>
        /// Sender of the most recently received datagram. ReceiveCallback writes it and
        /// MessageBagParsed copies it onto parsed bags.
        /// </summary>
        private IPEndPoint RemoteIPEndPointSentingMsg { get; set; }

        public string IPAddress { get; private set; }

        public int ListenPort { get; private set; }

        private Socket m_socket;

        private object m_sendMsgLock;
        private object m_receiveMsgLock;

        /// <summary>
        /// Set true only after the bind succeeds and the first receive is posted. IsOpen reads it
        /// and CloseCore clears it.
        /// </summary>
        private bool m_isOpened;

        /// <summary>
        /// 发送消息包(支持从外部指定要发送到的目标地址)
        /// </summary>
        public override int SendMessageBag(TMessageBag messageBag,
            MessageBagResponseCallback<TMessageBagHead, TMessageBag> responseCallback = null,
            int timeOutInterval = 6500, object userData = null)
        {
            int sendBytesCount = 0;
            if (messageBag != null)
            {
                lock (m_sendMsgLock)
                {
                    // The lock stops another SendMessageBag from replacing this destination while
                    // SendMessageBagCore runs. A bag with no RemoteIPEndPoint is not sent and 0 is
                    // returned, the same as for a null bag.
                    RemoteIPEndPointAcceptingMsg = messageBag.RemoteIPEndPoint;
                    if (RemoteIPEndPointAcceptingMsg != null)
                    {
                        sendBytesCount = SendMessageBagCore(messageBag, responseCallback, timeOutInterval, userData);
                    }
                }
            }
            return sendBytesCount;
        }

        public UdpCommunicator(string ipAddress, int listenPort)
        {
            IPAddress = ipAddress;
            ListenPort = listenPort;

            m_isOpened = false;

            m_sendMsgLock = new object();
            m_receiveMsgLock = new object();

            // Binding happens during construction, so a failed bind is only logged and IsOpen
            // stays false.
            Set();
        }

        public UdpCommunicator(int listenPort = 0)
            : this("", listenPort)
        {

        }

        public override void Set()
        {
            try
            {
                // Builds a socket only when none exists, so calling Set on an open communicator
                // does nothing. After CloseCore clears both fields, Set binds again.
                if (m_socket == null && (IsOpen == false))
                {
                    const long IOC_IN = 0x80000000;
                    const long IOC_VENDOR = 0x18000000;
                    // SIO_UDP_CONNRESET is the Windows socket control code that, given false (the
                    // zero byte in optionInValue), stops an ICMP port-unreachable reply to an
                    // earlier send from surfacing as a connection reset on a later receive.
                    // Without it, such an error would close the communicator through the catch in
                    // ReceiveCallback.
                    long SIO_UDP_CONNRESET = IOC_IN | IOC_VENDOR | 12;
                    IPEndPoint localEndPoint;

                    byte[] optionInValue = { Convert.ToByte(false) };
                    byte[] optionOutValue = new byte[4];

                    int port = 0;
                    System.Net.IPAddress ipAddress = null;
                    if (!string.IsNullOrEmpty(IPAddress) && ListenPort > 0)
                    {
                        port = ListenPort;
                        if (!System.Net.IPAddress.TryParse(IPAddress, out ipAddress))
                        {
                            ipAddress = System.Net.IPAddress.Any;
                            port = 0;
                        }
                    }
                    else
                    {
                        ipAddress = System.Net.IPAddress.Any;
                        port = ListenPort > 0 ? ListenPort : 0;
                    }

                    localEndPoint = new IPEndPoint(ipAddress, port);

                    // The socket is IPv4 only, so a parsed IPv6 address fails at Bind and the
                    // error is logged.
                    m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                    m_socket.Bind(localEndPoint);
                    m_socket.IOControl((IOControlCode)SIO_UDP_CONNRESET, optionInValue, optionOutValue);

                    EndPoint endPAnyEndpoint = new IPEndPoint(System.Net.IPAddress.Any, 0);
                    int intBufLen = 0x1000;//1024*4

                    // This one state object and its 4096-byte buffer are reused by every receive
                    // in the loop.
                    UdpSocketCommunicationState client = new UdpSocketCommunicationState(m_socket, intBufLen);
                    client.RemoteEndPoint = endPAnyEndpoint;
                    m_socket.BeginReceiveFrom(client.Buffer, client.BufferOffSet, client.BufferLength,
                        SocketFlags.None, ref endPAnyEndpoint, ReceiveCallback, client);

                    m_isOpened = true;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(String.Format("启动Udp通讯对象失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                var client = ar.AsyncState as UdpSocketCommunicationState;
                if (client != null)
                {
                    Socket clientSocket = client.ComSocket;
                    EndPoint remoteEndPoint = client.RemoteEndPoint;
                    // EndReceiveFrom writes the sender's address into remoteEndPoint.
                    var readLength = clientSocket.EndReceiveFrom(ar, ref remoteEndPoint);
                    if (readLength > 0)
                    {
                        byte[] dataBytes = new byte[readLength];
                        // The copy is needed because the shared buffer is overwritten by the next
                        // receive.
                        System.Buffer.BlockCopy(client.Buffer, client.BufferOffSet, dataBytes, 0, dataBytes.Length);
                        lock (m_receiveMsgLock)
                        {
                            // Holding m_receiveMsgLock across both steps stops another receive
                            // callback from replacing the recorded sender while
                            // ReceiveDataFromRemote runs.
                            RemoteIPEndPointSentingMsg = remoteEndPoint as IPEndPoint;
                            ReceiveDataFromRemote(dataBytes);
                        }
                    }
                    // The next receive is posted after every datagram, a zero-length one included.
                    clientSocket.BeginReceiveFrom(client.Buffer, client.BufferOffSet, client.BufferLength,
                        SocketFlags.None, ref remoteEndPoint, ReceiveCallback, client);
                }
            }
            catch (Exception ex)
            {
                // Any receive error closes the socket. Because the next receive is posted inside
                // the try, the loop stops until Set is called again.
                CloseCore();
                Log.WriteLog(String.Format("接收Udp客户端的消息失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
        }

        protected override void MessageBagParsed(TMessageBag messageBag)
        {
            if (messageBag != null)
            {
                // Copying the sender here lets a reply reuse the bag's RemoteIPEndPoint as its
                // destination when passed to SendMessageBag.
                messageBag.RemoteIPEndPoint = RemoteIPEndPointSentingMsg;
            }
        }

        protected override void SendDataToRemote(byte[] data, object userData = null)
        {
            try
            {
                // The local copy keeps this send on one socket even if CloseCore clears m_socket
                // in the meantime.
                var tempClientSocket = m_socket;
                // Data is dropped without an error when the communicator is closed, the data is
                // null, or no destination is set.
                if ((tempClientSocket != null) && IsOpen)
                {
                    if (data != null)
                    {
                        IPEndPoint ipEndPoint = RemoteIPEndPointAcceptingMsg;
                        if (ipEndPoint != null)
                        {
                            int sendLength = data.Length;
                            // Each send gets its own buffer of exactly data.Length bytes, so the
                            // caller's array is not used by the pending send.
                            var sendData = new UdpSocketCommunicationState(tempClientSocket, sendLength);
                            System.Buffer.BlockCopy(data, 0, sendData.Buffer, sendData.BufferOffSet, sendData.Buffer.Length);
                            tempClientSocket.BeginSendTo(sendData.Buffer, sendData.BufferOffSet, sendData.Buffer.Length, SocketFlags.None,
                                ipEndPoint, SendCallback, sendData);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(String.Format("SendDataToRemote发送Udp客户端的消息失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
        }

        private void SendCallback(IAsyncResult ar)
        {
            try
            {
                var sendData = ar.AsyncState as UdpSocketCommunicationState;
                if (sendData != null)
                {
                    var clientSocket = sendData.ComSocket;
                    int sendBytesCount = clientSocket.EndSend(ar);
                    // A send of zero bytes counts as a failure and closes the whole socket, which
                    // also ends receiving, just as an exception does.
                    if (sendBytesCount <= 0)
                    {
                        CloseCore();
                    }
                }
            }
            catch (Exception ex)
            {
                CloseCore();
                Log.WriteLog(String.Format("发送Udp客户端的消息失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
        }

        public override bool IsOpen
        {
            get
            {
                bool result = false;
                result = m_isOpened;
                return result;
            }
        }

        /// <summary>
        /// Shutdown and Close errors are logged. The finally block resets m_socket and m_isOpened
        /// in every case, so Set can create a new socket.
        /// </summary>
        protected override void CloseCore()
        {
            try
            {
                if (m_socket != null)
                {
                    m_socket.Shutdown(SocketShutdown.Both);
                    m_socket.Close();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(String.Format("关闭Udp通讯对象失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
            finally
            {
                m_socket = null;
                m_isOpened = false;
            }
        }
    }
}
