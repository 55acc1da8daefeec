namespace Selnetix.FC8800.Protocol
{
    /// <summary>
    /// 串口波特率
    /// </summary>
    public enum SerialPortBaudRates
    {
        /// <summary>
        /// The value is the baud rate itself, e.g. (int)BaudRate_19200 == 19200.
        /// </summary>
        BaudRate_19200 = 19200
    }
}
