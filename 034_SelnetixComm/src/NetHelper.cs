/*
 * Static network helpers: resolving a host string to one IP text, shape checks for IP and domain
 * strings, a one-second ping, a wininet connectivity query, the local IPv4 address, and copying a
 * file from a network share. Transport first calls ConnectState, which runs net use with arguments
 * wrapped by QuoteArgument and treats any standard-error text as failure. Most failures are logged
 * through Log.WriteLog and become empty or false results. ConnectState instead rethrows start-up
 * exceptions, and GetIP lets exceptions through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Selnetix.Comm
{
    public static class NetHelper
    {
        /// <summary>
        /// Win32 query imported from wininet.dll, so IsConnectedInternet only works on Windows.
        /// </summary>
        [DllImport("wininet")]
        private extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);

        /// <summary>
        /// 解析IP地址
        /// </summary>             
        /// <param name="hostNameOrAddress">IP地址或域名</param>
        /// <param name="hostName">域名</param>
        /// <param name="ipAddress">IP地址</param>
        public static void ParseHostName(string hostNameOrAddress, out string hostName, out string ipAddress)
        {
            hostName = string.Empty;
            ipAddress = string.Empty;

            //判断是否是IP地址
            IPAddress address;
            if (IPAddress.TryParse(hostNameOrAddress, out address))
            {
                ipAddress = address.ToString();
                return;
            }

            try
            {
                // Set before the lookup, so hostName keeps the input even when resolution fails.
                hostName = hostNameOrAddress;
                IPHostEntry hostInfo = Dns.GetHostEntry(hostNameOrAddress);
                if (hostInfo.AddressList.Length > 0)
                {
                    // Only the first resolved address is kept, and it may be IPv6 depending on the
                    // order DNS returns.
                    ipAddress = hostInfo.AddressList[0].ToString();
                }
                else
                {
                    Log.WriteLog($"解析域名({hostNameOrAddress})的IP地址列表为空");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog($"解析域名({hostNameOrAddress})异常, 原因: {ex.Message}");
            }
        }

        /// <summary>
        /// 检查IP地址是否正确
        /// </summary>
        /// <param name="ipAddress">IP地址</param>
        public static bool CheckIP(string ipAddress)
        {
            if (string.IsNullOrWhiteSpace(ipAddress)) return false;
            IPAddress address;
            var dotCount = ipAddress.Count(c => c == '.');
            if (dotCount < 3)
            {
                return false;
            }
            return IPAddress.TryParse(ipAddress, out address);
        }

        public static bool CheckDomain(string host)
        {
            Regex regex = new Regex("^\\d+$");
            if (host.IndexOf(".") == -1)
                return false;
            if (regex.IsMatch(host.Replace(".", string.Empty)))
                return false;
            return true;
        }


        /// <summary>
        /// Ping制定ServerIP检测
        /// </summary>
        /// <param name="ip">ServerIP地址</param>             
        public static bool Ping(string ip)
        {
            try
            {
                Ping ping = new Ping();
                PingOptions options = new PingOptions();
                options.DontFragment = true;
                string data = "1";
                byte[] buffer = Encoding.ASCII.GetBytes(data);
                // One-second timeout with a one-byte payload and DontFragment set. Any status
                // other than Success gives false, and exceptions such as an unresolvable host are
                // logged and give false.
                int timeout = 1000;
                PingReply reply = ping.Send(ip, timeout, buffer, options);
                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("Ping检查发生异常 原因:{0}", ex.Message));
                return false;
            }
        }

        /// <summary>
        /// 获取北京时间, 默认系统时间
        /// </summary>
        /// <returns>北京时间</returns>
        public static DateTime GetBeijingTime()
        {
            // Returns the local system clock with no time-zone conversion.
            return DateTime.Now;
        }

        /// <summary>
        /// 字符串转为Datetime
        /// </summary>
        /// <param name="timeStamp">时间轴</param>
        /// <returns>时间</returns>
        private static DateTime GetTime(string timeStamp)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Appending seven zeros multiplies seconds by 10^7 to get ticks: "60" becomes
            // 600000000 ticks, 60 seconds after the local epoch start. Non-digit text throws
            // FormatException, and very long strings overflow long.
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }

        /// <summary>
        /// 检查网络是否连接
        /// </summary>
        public static bool IsConnectedInternet()
        {
            // Only the return value counts; the flags written into connectionDescription are
            // ignored.
            int connectionDescription = 0;

            // 上面声明的API
            if (InternetGetConnectedState(out connectionDescription, 0))
            {
                // 已经联网
                return true;
            }
            else
            {
                // 网络未连接
                return false;
            }
        }

        /// <summary>
        /// 获取IP地址
        /// </summary>
        public static string GetIP()
        {
            // First throws InvalidOperationException when the host name resolves to no IPv4
            // address.
            IEnumerable<IPAddress> ips = Dns.GetHostAddresses(Dns.GetHostName()).Where(ip => ip.AddressFamily == AddressFamily.InterNetwork);
            return ips.First().ToString();
        }

        /// <summary>
        /// 验证此服务是否连接到网络
        /// </summary>
        /// <param name="path">服务器共享路径</param>
        /// <returns>true false</returns>
        public static bool ConnectState(string path)
        {
            // Empty credentials make QuoteArgument yield empty strings, so the command is net use
            // with only the quoted path.
            return ConnectState(path, "", "");
        }

        /// <summary>
        /// 验证此服务是否连接到网络文件夹地址
        /// </summary>
        /// <param name="path">服务器共享路径</param>
        /// <param name="userName">服务器共享路径的用户名</param>
        /// <param name="passWord">服务器共享路径的密码</param>
        public static bool ConnectState(string path, string userName, string passWord)
        {
            bool flag = false;
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            try
            {
                proc.StartInfo.FileName = "net.exe";
                // An empty password becomes an empty string; "/user:" is passed only with a user name.
                proc.StartInfo.Arguments = "use " + QuoteArgument(path) + " " + QuoteArgument(passWord) + (string.IsNullOrEmpty(userName) ? string.Empty : " /user:" + QuoteArgument(userName));
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.RedirectStandardError = true;
                proc.StartInfo.CreateNoWindow = true;
                proc.Start();
                // Polls once a second with no overall timeout, so a net.exe that never exits
                // blocks the caller.
                while (!proc.HasExited)
                {
                    proc.WaitForExit(1000);
                }
                // Success is judged only by empty standard error; the exit code and standard
                // output are not checked.
                string errormsg = proc.StandardError.ReadToEnd();
                proc.StandardError.Close();
                if (string.IsNullOrEmpty(errormsg))
                {
                    flag = true;
                }
                else
                {
                    Log.WriteLog("连接远程共享文件夹异常 原因：" + errormsg);
                }
            }
            catch (Exception ex)
            {
                // Failures to start net.exe propagate to the caller, and the finally block
                // releases the process either way.
                throw ex;
            }
            finally
            {
                proc.Close();
                proc.Dispose();
            }
            return flag;
        }

        /// <summary>
        /// 将参数加上引号, 避免被当作命令或多个参数解析
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            string escaped = value.Replace("\"", string.Empty);
            // Double quotes are stripped and trailing backslashes doubled, so the closing quote is
            // not escaped: \\srv\share\ has one trailing backslash and becomes "\\srv\share\\".
            // Null or empty input gives an empty string, so no argument appears.
            int trailing = escaped.Length - escaped.TrimEnd('\\').Length;
            return "\"" + escaped + new string('\\', trailing) + "\"";
        }

        /// <summary>
        /// 从远程共享文件夹下载文件
        /// </summary>
        /// <param name="src">远程文件(绝对路径)</param>
        /// <param name="dst">下载到本地文件夹路径</param>
        public static void Transport(string src, string dst, string fileName)
        {

            // Every failure, including a failed connection, is only logged, so the caller cannot
            // tell whether the copy happened. For \\srv\share\dir\a.txt the root passed on is
            // \\srv\share.
            try
            {
                // The share root of src is passed to "net use" with no credentials.
                if (ConnectState(System.IO.Path.GetPathRoot(src)))
                {
                    using (System.IO.FileStream inFileStream = new System.IO.FileStream(src, System.IO.FileMode.Open))
                    {
                        if (!System.IO.Directory.Exists(dst))
                            System.IO.Directory.CreateDirectory(dst);

                        //文件保存目录路径
                        string saveDirPath = System.IO.Path.Combine(dst, fileName);
                        // FileMode.Create overwrites any existing file named fileName in dst.
                        using (System.IO.FileStream outFileStream = new System.IO.FileStream(saveDirPath, System.IO.FileMode.Create))
                        {
                            // The buffer matches the source length, so usually one read copies
                            // everything. An empty source gives a zero-length buffer, Read returns
                            // 0, and an empty file is created.
                            byte[] buf = new byte[inFileStream.Length];
                            int byteCount;
                            while ((byteCount = inFileStream.Read(buf, 0, buf.Length)) > 0)
                            {
                                outFileStream.Write(buf, 0, byteCount);
                            }
                            inFileStream.Flush();
                            inFileStream.Close();
                            outFileStream.Flush();
                            outFileStream.Close();
                        }
                    }
                }
                else
                {
                    Log.WriteLog("未能连接远程文件 路径：" + src);
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("从远程文件夹下载文件到本地异常 原因：" + e.Message);
            }
        }

    }
}
