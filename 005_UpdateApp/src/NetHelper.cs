/*
 * Gathers static network and file helpers that share no state and can be called in any order. They
 * resolve a host name or IP text, check IP syntax, ping a host, read the local clock and IPv4
 * address, and query the Windows connected state. They also map a network share by running net.exe
 * use and copy a file into a directory. The share mapping quotes each piece of its command line,
 * so paths, passwords and user names containing spaces, quotes or backslashes reach net.exe as
 * single arguments.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

using System.Diagnostics;

using System.IO;


namespace UpdateApp
{
    public static class NetHelper
    {
        #region 网络链接
        /// <summary>
        /// 根据ip地址或主机名获取IP/主机名
        /// </summary>
        /// <param name="hostNameOrAddress">IP地址或主机名</param>
        /// <param name="hostName">主机名</param>
        /// <param name="ipAddress">ip地址</param>
        /// <returns></returns>
        public static void ParseHostName(string hostNameOrAddress, out string hostName, out string ipAddress)
        {
            // Both outputs start empty. IP text fills only ipAddress, while a name fills hostName
            // and, when DNS resolves it, fills ipAddress with the first listed address; lookup
            // errors are swallowed and leave ipAddress empty.
            hostName = string.Empty;
            ipAddress = string.Empty;
            IPAddress address;
            //参数表示的ip地址
            if (IPAddress.TryParse(hostNameOrAddress, out address))
            {
                ipAddress = address.ToString();
            }
            //主机名
            else
            {
                try
                {
                    //根据主机名获取主机IP地址
                    hostName = hostNameOrAddress;
                    IPHostEntry hostEntry = Dns.GetHostEntry(hostNameOrAddress);
                    if (hostEntry.AddressList.Length > 0)
                        ipAddress = hostEntry.AddressList[0].ToString();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 效验IP
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <returns></returns>
        public static bool CheckIP(string ipAddress)
        {
            IPAddress ip;
            // Only checks that the text parses as an IPv4 or IPv6 address; nothing is contacted.
            return IPAddress.TryParse(ipAddress, out ip);
        }

        /// <summary>
        /// ping
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static bool Ping(string ip)
        {
            try
            {
                Ping pingSender = new Ping();
                PingOptions options = new PingOptions();

                // Use the default Ttl value which is 128,
                // but change the fragmentation behavior.
                options.DontFragment = true;

                // Sends a one-byte payload with fragmentation disabled; a successful reply within
                // 1000 ms means reachable, and any other status or an exception, such as an
                // unresolvable name, gives false.
                string data = "1";
                byte[] buffer = Encoding.ASCII.GetBytes(data);
                int timeout = 1000; // 设置超时时间，1秒
                PingReply reply = pingSender.Send(ip, timeout, buffer, options);
                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 获取北京时间
        /// </summary>
        /// <returns>北京时间</returns>
        public static DateTime GetBeijingTime()
        {
            // Returns the local system clock as it is, with no time-zone conversion.
            return DateTime.Now;
        }

        private static DateTime GetTime(string timeStamp)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // The text is read as whole seconds, and appending seven zeros turns it into
            // 100-nanosecond ticks: "60" becomes 600000000 ticks, one minute after the epoch
            // converted to local time. Non-numeric text throws.
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }
        /// <summary>
        /// 判断是否连接互联网
        /// </summary>
        /// <returns></returns>
        [DllImport("wininet")]
		private extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);
		/// <summary>
		/// True when wininet reports a connection; the connection flags it fills in are discarded.
		/// </summary>
		public static bool IsConnectedInternet()
		{
			int connDesc = 0;
			if (InternetGetConnectedState(out connDesc, 0))
				return true;
			else
				return false;
		}

        /// <summary>
        /// 获取本地IP地址
        /// </summary>
        /// <returns></returns>
        public static string GetIP()
        {
            // Picks the first IPv4 address of this machine's host name; if there is none, First
            // throws InvalidOperationException.
            return Dns.GetHostAddresses(Dns.GetHostName())
               .Where(ip => ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
               .First().ToString();
        }
        #endregion

        #region 操作共享文件夹
        /// <summary>
        /// 链接共享文件夹，如果用户名和密码为空则以当前账号登陆
        /// </summary>
        /// <param name="path">共享文件夹路径</param>
        /// <param name="userName">链接共享文件夹的账户</param>
        /// <param name="passWord">链接共享文件夹的密码</param>
        /// <returns></returns>
        public static bool ConnectState(string path)
        {
            // With an empty user name and password, the command carries only the path and an empty
            // /user: switch.
            return ConnectState(path, "", "");
        }

        /// <summary>
        /// Runs net.exe use and either returns true or throws: any text on standard error becomes
        /// the exception message, and failures to start the process propagate as well.
        /// </summary>
        public static bool ConnectState(string path, string userName, string passWord)
        {
            bool Flag = false;
            Process proc = new Process();
            try
            {
                proc.StartInfo.FileName = "net.exe";
                proc.StartInfo.Arguments = BuildNetUseArguments(path, userName, passWord);
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardInput = true;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.RedirectStandardError = true;
                proc.StartInfo.CreateNoWindow = true;
                proc.Start();
                // Closing input keeps net.exe from waiting for an answer typed at a prompt.
                proc.StandardInput.Close();
                while (!proc.HasExited)
                {
                    proc.WaitForExit(1000);
                }
                string errormsg = proc.StandardError.ReadToEnd();
                proc.StandardError.Close();
                if (string.IsNullOrEmpty(errormsg))
                {
                    Flag = true;
                }
                else
                {
                    throw new Exception(errormsg);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                proc.Close();
                proc.Dispose();
            }
            return Flag;
        }

        /// <summary>
        /// Builds, for example, use "\\host\share" "pw" /user:"name". An empty path or password is
        /// left out, but /user: is always appended, with nothing after it when no user name is
        /// given.
        /// </summary>
        private static string BuildNetUseArguments(string path, string userName, string passWord)
        {
            StringBuilder arguments = new StringBuilder("use");
            if (!string.IsNullOrEmpty(path))
            {
                arguments.Append(' ').Append(QuoteArgument(path));
            }
            if (!string.IsNullOrEmpty(passWord))
            {
                arguments.Append(' ').Append(QuoteArgument(passWord));
            }
            arguments.Append(" /user:");
            if (!string.IsNullOrEmpty(userName))
            {
                arguments.Append(QuoteArgument(userName));
            }
            return arguments.ToString();
        }

        /// <summary>
        /// Quotes one argument by the Windows command-line rules. Backslashes stay single unless
        /// they come before a quote; there they are doubled and the quote gets one more escaping
        /// backslash. Trailing backslashes are doubled so they cannot escape the closing quote. For
        /// example, a\"b becomes "a\\\"b", and C:\dir\ becomes "C:\dir\\".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            StringBuilder quoted = new StringBuilder("\"");
            // Counts a run of backslashes and writes it out only when the next character shows
            // whether the run comes before a quote.
            int backslashes = 0;
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                {
                    quoted.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    quoted.Append('\\', backslashes);
                }
                backslashes = 0;
                quoted.Append(ch);
            }
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        /// <summary>
        /// 文件流复制操作
        /// </summary>
        /// <param name="src">原文件路径</param>
        /// <param name="dst">目标路径</param>
        /// <param name="fileName">文件名称</param>
        public static void Transport(string src, string dst, string fileName)
        {
            // Copies src to dst\fileName, creating dst when needed and overwriting an existing
            // target. The buffer is as large as the whole source, so one read normally moves the
            // file, and an empty source gives an empty target.
            FileStream inStream = new FileStream(src, FileMode.Open);
            if (!Directory.Exists(dst))
            {
                Directory.CreateDirectory(dst);
            }
            string path = Path.Combine(dst, fileName);
            FileStream outStream = new FileStream(path, FileMode.Create);
            byte[] buffer = new byte[inStream.Length];
            int byteCount;
            while ((byteCount = inStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                outStream.Write(buffer, 0, byteCount);
            }
            inStream.Flush();
            inStream.Close();
            outStream.Flush();
            outStream.Close();
        }
        #endregion
    }
}
