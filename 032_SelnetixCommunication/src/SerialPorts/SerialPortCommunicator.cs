/*
 * Adapts a System.IO.Ports.SerialPort to the Communicator base class. OpenSerialPort opens the
 * port, calls Set to hook DataReceived and raises Opened. Incoming bytes are read in DataReceived
 * and passed to ReceiveDataFromRemote, outgoing bytes are written by SendDataToRemote, and
 * CloseCore closes the port and raises Closed. Reconnect replaces a closed port object with a new
 * one of the same basic settings and opens it again.
 */
using Selnetix.Comm;
using Selnetix.Config;
using System;
using System.IO.Ports;

namespace Selnetix.Communication.SerialPorts
{
    /// <summary>
    /// 串口通信管理器
    /// </summary>
    public abstract class SerialPortCommunicator<TMessageBagHead, TMessageBag> : Communicator<TMessageBagHead, TMessageBag>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new()
    {
        /// <summary>
        /// 串口对象
        /// </summary>
        private SerialPort m_serialPort;

        public SerialPort SerialPort
        {
            get { return m_serialPort; }
        }

        /// <summary>
        /// 是否自动超时关闭
        /// </summary>
        protected override bool UseTimeoutAutoClose
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="portName"></param>
        /// <param name="baudRate"></param>
        /// <param name="parity"></param>
        /// <param name="dataBits"></param>
        /// <param name="stopBits"></param>
        public SerialPortCommunicator(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            // Only the SerialPort object is created here; the port opens in OpenSerialPort. The
            // shorter constructors fill in 9600 baud, no parity, 8 data bits and one stop bit.
            m_serialPort = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="portName"></param>
        public SerialPortCommunicator(string portName)
        : this(portName, 9600, Parity.None, 8, StopBits.One)
        {
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="portName"></param>
        /// <param name="baudRate"></param>
        public SerialPortCommunicator(string portName, int baudRate)
        : this(portName, baudRate, Parity.None, 8, StopBits.One)
        {
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="portName"></param>
        /// <param name="baudRate"></param>
        /// <param name="parity"></param>
        public SerialPortCommunicator(string portName, int baudRate, Parity parity)
        : this(portName, baudRate, parity, 8, StopBits.One)
        {
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="portName"></param>
        /// <param name="baudRate"></param>
        /// <param name="parity"></param>
        /// <param name="dataBits"></param>
        public SerialPortCommunicator(string portName, int baudRate, Parity parity, int dataBits)
        : this(portName, baudRate, parity, dataBits, StopBits.One)
        {
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public bool OpenSerialPort(out string errMsg)
        {
            errMsg = "";
            bool executeResult = false;
            try
            {
                if (m_serialPort != null)
                {
                    // SerialPort.Open throws on failure, such as a missing or busy port. The
                    // exception text goes to errMsg and false is returned.
                    m_serialPort.Open();
                    // Opened is raised and true returned only when the port reports open after
                    // Open.
                    if (IsOpen)
                    {
                        //设置
                        Set();

                        OnOpened(new EventArgs());

                        executeResult = true;
                    }
                }
            }
            catch (Exception e)
            {
                errMsg = e.Message;
            }
            return executeResult;
        }

        /// <summary>
        /// 设置串口号
        /// </summary>
        /// <param name="newPortName"></param>
        public void SetPortName(string newPortName)
        {
            // SerialPort refuses a PortName change while open, so the port is closed first. This
            // direct Close bypasses CloseCore, raises no Closed event and leaves the port closed.
            if (SerialPort.IsOpen)
            {
                SerialPort.Close();
            }
            SerialPort.PortName = newPortName;
        }

        /// <summary>
        /// 设置
        /// </summary>
        public override void Set()
        {
            if (IsOpen)
            {
                // Removing before adding keeps a single subscription when Set runs again on the
                // same port object.
                m_serialPort.DataReceived -= new SerialDataReceivedEventHandler(m_serialPort_DataReceived);
                m_serialPort.DataReceived += new SerialDataReceivedEventHandler(m_serialPort_DataReceived);
            }
        }

        /// <summary>
        /// 当收到数据时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (IsOpen)
            {
                // BytesToRead is a snapshot, and Read can return fewer bytes than it reported.
                int readableBytesLength = m_serialPort.BytesToRead;
                if (readableBytesLength > 0)
                {
                    byte[] allBytes = new byte[readableBytesLength];

                    int realReadBytesLength = m_serialPort.Read(allBytes, 0, allBytes.Length);

                    if (realReadBytesLength > 0)
                    {
                        byte[] realReadBytes;

                        // For example, if BytesToRead was 12 and Read returned 8, the 8 bytes are
                        // copied into a new 8-byte array, so ReceiveDataFromRemote gets exactly
                        // the bytes read.
                        if (realReadBytesLength == allBytes.Length)
                        {
                            realReadBytes = allBytes;
                        }
                        else
                        {
                            realReadBytes = new byte[realReadBytesLength];
                            System.Buffer.BlockCopy(allBytes, 0, realReadBytes, 0, realReadBytes.Length);
                        }

                        // This runs on the thread SerialPort uses for its DataReceived event, not
                        // on the thread that opened the port.
                        this.ReceiveDataFromRemote(realReadBytes);
                    }
                }
            }
        }

        /// <summary>
        /// 重连
        /// </summary>
        protected override void Reconnect()
        {
            if (m_serialPort != null)
            {
                // Only a closed port is rebuilt; an open port is left as it is.
                if (!this.IsOpen)
                {
                    // The new port copies only the port name, baud rate, parity, data bits and
                    // stop bits, so other settings such as timeouts or handshake take SerialPort
                    // defaults.
                    SerialPort newSerialPort = new SerialPort(m_serialPort.PortName, m_serialPort.BaudRate, m_serialPort.Parity, m_serialPort.DataBits,
                                                              m_serialPort.StopBits);
                    m_serialPort = newSerialPort;

                    string errMsg = "";
                    // If reopening fails, CloseCore runs and raises Closed.
                    if (!this.OpenSerialPort(out errMsg))
                    {
                        this.CloseCore();
                    }
                }
            }
        }

        /// <summary>
        /// 串口是否打开
        /// </summary>
        public override bool IsOpen
        {
            get { return m_serialPort != null && m_serialPort.IsOpen; }
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="userData"></param>
        protected override void SendDataToRemote(byte[] data, object userData = null)
        {
            // Nothing is written while the port is closed or when data is null.
            if (IsOpen && data != null)
            {
                m_serialPort.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        protected override void CloseCore()
        {
            // Closed is raised only if Close did not throw. An exception is logged and not
            // rethrown.
            try
            {
                m_serialPort.Close();
                OnClosed(new EventArgs());
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("关闭串口失败, 原因: {0}", ex.Message), LogLevel.Debug);
            }
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public void CloseSerialPort()
        {
            this.CloseCore();
        }
    }
}
