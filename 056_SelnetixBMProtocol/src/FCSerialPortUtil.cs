/*
 * Wraps a SerialPort to read card numbers from a reader and to send raw commands to it. Port
 * settings live in private fields and are copied onto the port only by OpenPort. Each port
 * DataReceived event gathers bytes up to EndByte and unescapes 15- or 19-byte frames with
 * MessageBagBM.DecipheringTranslate. It then raises DataReceived with the card number as a decimal
 * string, which is empty when the frame is not recognised. SendCommand sets ReceiveEventFlag so
 * that the event handler stands aside while SendCommand polls for the reply itself. Static helpers
 * convert between hex text and bytes, and list or describe ports.
 */
using Selnetix.FC8800.Protocol;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;

namespace Selnetix.BM.Protocol
{
    /// <summary>
    /// 串口读卡工具，返回十进制卡号字符串
    /// </summary>
    public class FCSerialPortUtil
    {
        // 波特率
        private string _portName = "COM1";
        private SerialPortBaudRates _baudRate = SerialPortBaudRates.BaudRate_19200;
        private Parity _parity = Parity.None;
        private StopBits _stopBits = StopBits.One;
        private SerialPortDatabits _dataBits = SerialPortDatabits.EightBits;
        /// <summary>
        /// Terminates a frame in received data; comPort_DataReceived keeps reading until it has
        /// seen this value.
        /// </summary>
        public byte EndByte = 0x7E;

        /// <summary>
        /// 接收数据是否事件处理
        /// </summary>
        public bool ReceiveEventFlag = false;

        /// <summary>
        /// 打开的串口
        /// </summary>
        private SerialPort comPort = new SerialPort();

        /// <summary>
        /// 端口数据接收委托
        /// </summary>
        public event DataReceivedEventHandler DataReceived;

        /// <summary>
        /// 端口接收出错委托
        /// </summary>
        public event SerialErrorReceivedEventHandler Error;

        /// <summary>
        /// Chooses the card-number layout: Wiegand26Byte3 takes 3 bytes one position later, and any
        /// other value takes 4 bytes.
        /// </summary>
        public WiegandType Type { get; set; }

        public FCSerialPortUtil(string name)
        {
            _portName = name;
            // Only this constructor limits ReadBufferSize to 15. The other constructors keep the
            // SerialPort default, which changes the chunk size that comPort_DataReceived reads.
            comPort.ReadBufferSize = 15;
            this.comPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
            this.comPort.ErrorReceived += new SerialErrorReceivedEventHandler(comPort_ErrorReceived);
        }

        public string PortName
        {
            get { return this._portName; }
            set { _portName = value; }
        }
        public FCSerialPortUtil(string name, SerialPortBaudRates baud, Parity par, SerialPortDatabits dBits, StopBits sBits)
        {
            this._portName = name;
            this._baudRate = baud;
            this._parity = par;
            this._dataBits = dBits;
            this._stopBits = sBits;

            this.comPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
            this.comPort.ErrorReceived += new SerialErrorReceivedEventHandler(comPort_ErrorReceived);
        }
        public FCSerialPortUtil(string name, string baud, string par, string dBits, string sBits)
        {
            this._portName = name;
            // Enum.Parse accepts either member names or numeric text. An unknown value throws
            // here, before the port handlers are attached.
            this._baudRate = (SerialPortBaudRates)Enum.Parse(typeof(SerialPortBaudRates), baud);
            this._parity = (Parity)Enum.Parse(typeof(Parity), par);
            this._dataBits = (SerialPortDatabits)Enum.Parse(typeof(SerialPortDatabits), dBits);
            this._stopBits = (StopBits)Enum.Parse(typeof(StopBits), sBits);

            this.comPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
            this.comPort.ErrorReceived += new SerialErrorReceivedEventHandler(comPort_ErrorReceived);
        }
        public FCSerialPortUtil()
        {
            this._portName = "COM1";
            this._baudRate = SerialPortBaudRates.BaudRate_19200;
            this._parity = Parity.None;
            this._dataBits = SerialPortDatabits.EightBits;
            this._stopBits = StopBits.One;

            this.comPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
            this.comPort.ErrorReceived += new SerialErrorReceivedEventHandler(comPort_ErrorReceived);
        }
        #region 属性

        public SerialPortBaudRates BaudRate
        {
            get { return _baudRate; }
            set { _baudRate = value; }
        }


        public Parity Parity
        {
            get { return _parity; }
            set { _parity = value; }
        }

        public SerialPortDatabits DataBits
        {
            get { return _dataBits; }
            set { _dataBits = value; }
        }

        public StopBits StopBits
        {
            get { return _stopBits; }
            set { _stopBits = value; }
        }

        public bool IsOpen
        {
            get { return this.comPort.IsOpen; }
        }
        #endregion

        #region 串口操作

        /// <summary>
        /// 打开串口
        /// </summary>
        /// <returns></returns>
        public bool OpenPort(Action<string> resultAction)
        {
            try
            {
                // Close comes first because SerialPort refuses a PortName change while the port is
                // open. Property changes take effect only on the next OpenPort. Any failure, such
                // as a missing or busy port, is passed to resultAction as text and the method
                // returns false.
                this.comPort.Close();
                this.comPort.PortName = this._portName;
                this.comPort.BaudRate = (int)this._baudRate;
                this.comPort.Parity = this._parity;
                this.comPort.DataBits = (int)this._dataBits;
                this.comPort.StopBits = this._stopBits;
                this.comPort.Open();
                return true;
            }
            catch (Exception ex)
            {
                resultAction.Invoke(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        /// <returns></returns>
        public bool ClosePort(Action<string> resultAction)
        {
            try
            {
                // Closing an already closed port is treated as success.
                if (this.comPort.IsOpen)
                {
                    this.comPort.Close();

                }
                return true;
            }
            catch (Exception ex)
            {
                resultAction.Invoke(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Clear buffer
        /// </summary>
        public void DiscardBuffer()
        {
            comPort.DiscardInBuffer();
            comPort.DiscardOutBuffer();
        }
        #endregion

        #region 接收事件处理====根据型号得到卡号
        /// <summary>
        /// 端口数据接收事件处理方法
        /// </summary>
        void comPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Returning here leaves the data unread for SendCommand, and no DataReceived event is
            // raised.
            if (ReceiveEventFlag == true) return;

            string msg = string.Empty;
            List<byte> btMsgList = new List<byte>();
            bool flag = false;
            // The loop runs until an EndByte has been seen and nothing remains buffered. Read
            // blocks while it waits, so a frame arriving in pieces is gathered within one call.
            while (this.comPort.BytesToRead > 0 || flag == false)
            {
                // The buffer has one spare element; only ReadBufferSize bytes are requested.
                byte[] bt = new byte[this.comPort.ReadBufferSize + 1];
                Int32 count = this.comPort.Read(bt, 0, this.comPort.ReadBufferSize);
                for (Int32 i = 0; i < count; i++)
                {
                    btMsgList.Add(bt[i]);
                    if (bt[i] == EndByte)
                    {
                        flag = true;
                    }
                }
            }
            if (btMsgList != null)
            {
                // These lengths are counted on the raw, still-escaped bytes. Any other length
                // leaves msg empty, and DataReceived is still raised with that empty string.
                if (btMsgList.Count == 15 || btMsgList.Count == 19)
                {
                    byte[] bt = MessageBagBM.DecipheringTranslate(btMsgList.ToArray());
                    int index;
                    // The offsets below index the unescaped array bt, which can be shorter than
                    // btMsgList.
                    Int32 count = this.Type == WiegandType.Wiegand26Byte3 ? 3 : 4;

                    if (btMsgList.Count == 15)
                    {

                        byte[] btTemp = new byte[count];
                        index = this.Type == WiegandType.Wiegand26Byte3 ? 10 : 9;
                        Array.Copy(bt, index, btTemp, 0, count);
                        byte[] btTemp2 = new byte[8];
                        // The bytes are reversed so the big-endian field reads correctly through
                        // little-endian BitConverter. Example: 12 34 56 becomes 56 34 12 00 00 00
                        // 00 00, which gives 0x123456, the string "1193046".
                        Array.Reverse(btTemp);
                        Array.Copy(btTemp, btTemp2, btTemp.Length);
                        UInt64 x = BitConverter.ToUInt64(btTemp2, 0);
                        string str = x.ToString();
                        // Results longer than 10 digits are replaced by an empty string.
                        msg = (str.Length > 10) ? "" : str;
                    }
                    else
                    {
                        // This branch handles the 19-byte frame: the same decoding, with the card
                        // field 4 bytes further along.
                        byte[] btTemp = new byte[count];
                        index = this.Type == WiegandType.Wiegand26Byte3 ? 14 : 13;
                        Array.Copy(bt, index, btTemp, 0, count);
                        byte[] btTemp2 = new byte[8];
                        Array.Reverse(btTemp);
                        Array.Copy(btTemp, btTemp2, btTemp.Length);
                        string str = BitConverter.ToUInt64(btTemp2, 0).ToString();
                        msg = (str.Length > 10) ? "" : str;
                    }

                }
            }
            // This runs on the serial port's event thread, so subscribers that touch UI must
            // marshal the call themselves.
            if (DataReceived != null)
                DataReceived(new DataReceivedEventArgs(msg));
        }

        /// <summary>
        /// 端口接收出错事件处理方法
        /// </summary>
        void comPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            if (Error != null)
                Error(sender, e);
        }
        #endregion
        #region 写数据
        /// <summary>
        /// 写数据（字符串）
        /// </summary>
        /// <param name="msg">待写入的字符串数据</param>
        public void WriteData(string msg)
        {
            // This opens the port with whatever settings comPort already has; the private fields
            // are applied only by OpenPort.
            if (!(comPort.IsOpen)) comPort.Open();
            comPort.Write(msg);
        }

        /// <summary>
        /// 写数据（字节数组）
        /// </summary>
        /// <param name="msg">待写入的字节数据</param>
        public void WriteData(byte[] msg)
        {

            if (!(comPort.IsOpen)) comPort.Open();
            comPort.Write(msg, 0, msg.Length);
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="msg">待写入的字节数据</param>
        /// <param name="offset">从此索引号开始</param>
        /// <param name="count">总共写入的字节数</param>
        public void WriteData(byte[] msg, int offset, int count)
        {
            if (!(comPort.IsOpen)) comPort.Open();
            comPort.Write(msg, offset, count);
        }

        /// <summary>
        /// 发送命令函数
        /// </summary>
        /// <param name="SendData">发送数据</param>
        /// <param name="ReceiveData">接收缓存</param>
        /// <returns></returns>
        public int SendCommand(byte[] SendData, ref byte[] ReceiveData, int Overtime)
        {
            if (!(comPort.IsOpen)) comPort.Open();
            ReceiveEventFlag = true;
            // Stale input is dropped first so that earlier bytes are not counted as part of the
            // reply.
            comPort.DiscardInBuffer();
            comPort.Write(SendData, 0, SendData.Length);


            Int32 i = 0;
            Int32 length = 0;
            // Polls roughly once per millisecond, up to Overtime times, until ReceiveData.Length
            // bytes are buffered. For example, Overtime 500 waits at least about half a second,
            // because Sleep(1) can take longer than 1 ms.
            while (i++ < Overtime)
            {
                if (comPort.BytesToRead >= ReceiveData.Length)
                {
                    break;
                }
                System.Threading.Thread.Sleep(1);
            }
            // A partial reply is not read; it stays in the input buffer and the method returns 0.
            if (comPort.BytesToRead >= ReceiveData.Length)
            {
                length = comPort.Read(ReceiveData, 0, ReceiveData.Length);
            }

            ReceiveEventFlag = false;
            return length;
        }
        #endregion

        #region 静态方法
        /// <summary>
        /// 获取端口名称
        /// </summary>
        /// <returns></returns>
        public static string[] GetPortNames()
        {
            return SerialPort.GetPortNames();
        }

        /// <summary>
        /// 16进制字符串转换成字节数组
        /// </summary>
        /// <param name="msg">16进制字符串</param>
        /// <returns>字节数组</returns>
        public static Byte[] HexToByte(string msg)
        {
            // Example: "7E 01" gives { 0x7E, 0x01 }. An odd number of hex digits makes the last
            // Substring throw.
            msg = msg.Replace(" ", "");
            Byte[] comBuffer = new Byte[msg.Length / 2];
            for (int i = 0; i < msg.Length; i += 2)
                comBuffer[i / 2] = Convert.ToByte(msg.Substring(i, 2), 16);
            return comBuffer;
        }

        /// <summary>
        /// 将字节数组转换为16进制字符串
        /// </summary>
        /// <param name="comByte">字节</param>
        /// <returns>转换后的字符串</returns>
        public static string ByteToHex(byte[] comByte)
        {
            StringBuilder builder = new StringBuilder(comByte.Length * 3);
            foreach (byte data in comByte)
            {
                // Each byte becomes two hex digits plus a space. Example: { 0x7e, 0x1 } gives "7E
                // 01 ", including the trailing space.
                builder.Append(Convert.ToString(data, 16).PadLeft(2, '0').PadRight(3, ' '));
            }
            return builder.ToString().ToUpper();
        }

        /// <summary>
        /// 检查串口名称是否存在
        /// </summary>
        public static bool Exists(string port_name)
        {
            foreach (string name in SerialPort.GetPortNames())
            {
                if (name == port_name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 返回设备当前配置
        /// </summary>
        public static string Format(SerialPort port)
        {
            // Example output: "COM1 (19200,8,One,None,None)". Data bits come before stop bits and
            // parity, and handshake is last.
            return string.Format("{0} ({1},{2},{3},{4},{5})",
                port.PortName,
                port.BaudRate,
                port.DataBits,
                port.StopBits,
                port.Parity,
                port.Handshake);
        }
        #endregion
    }
    //=====自定义类型
    #region DataReceivedEventArgs
    public class DataReceivedEventArgs : EventArgs
    {
        public string DataReceived;

        public DataReceivedEventArgs(string m_DataReceived)
        {
            DataReceived = m_DataReceived;
        }
    }
    #endregion
}
