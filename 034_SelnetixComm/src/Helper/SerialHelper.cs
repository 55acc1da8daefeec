/*
 * Picks the lowest-numbered COMn serial port on the machine, or -1 if there is none.
 */
using System;
using System.IO.Ports;

namespace Selnetix.Comm.Helper
{
    /// <summary>
    /// 串口帮助类
    /// </summary>
    public static class SerialHelper
    {
        /// <summary>
        /// 获取本机串口号：在本机“COMn”串口中取编号最小的 n，没有串口时返回 -1
        /// </summary>
        /// <returns>串口号，没有时为 -1</returns>
        public static int GetComNum()
        {
            int result = -1;
            foreach (string name in SerialPort.GetPortNames())
            {
                int num;
                // Names that are not "COM" followed by a number are skipped. With ports COM3,
                // COM10 and COM1 the result is 1, because the comparison is numeric rather than by
                // text.
                if (name.StartsWith("COM", StringComparison.OrdinalIgnoreCase)
                    && int.TryParse(name.Substring(3), out num)
                    && (result == -1 || num < result))
                {
                    result = num;
                }
            }
            return result;
        }
    }
}
