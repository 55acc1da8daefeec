/*
 * Builds a 16-byte machine fingerprint. The physical addresses of all non-loopback network
 * interfaces are sorted and joined with commas, then appended to the machine name after a "|" and
 * hashed with MD5. Any failure is logged and reported through the false return instead of being
 * thrown.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace Selnetix.Comm
{
    /// <summary>
    /// 本机相关的函数
    /// </summary>
    public static class WinFunction
    {
        /// <summary>
        /// 获取本机的机器码: 本机名与各网卡(回环除外)物理地址的MD5, 16个字节
        /// </summary>
        /// <param name="machineCode">机器码, 获取失败时为null</param>
        /// <returns>是否获取成功</returns>
        public static bool GetMachineCode(out byte[] machineCode)
        {
            // Set first so the out value is null on every path that reaches the catch.
            machineCode = null;
            try
            {
                string macs = string.Join(",", NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(n => n.GetPhysicalAddress().ToString())
                    .OrderBy(m => m));
                using (MD5 md5 = MD5.Create())
                {
                    machineCode = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + macs));
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("获取机器码失败, 原因: {0}", ex.Message), LogLevel.Error);
                return false;
            }
        }
    }
}
