/*
 * Finds a local IPv4 address and probes TCP ports on it for one that can be bound and listened on,
 * for use as a communication endpoint. TryGetAvailableListenPort relies on the IPAddress overload
 * of TryGetAvailableIPV4, and the string overload wraps that same overload with a loopback
 * fallback text.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Selnetix.Comm;

namespace Selnetix.Communication
{
  public static class CommunicatorHelper
  {
    /// <summary>
    /// 异步处理MessageBag的回调方法
    /// </summary>
    public static AsyncProcessCommCallBack AsyncProcessCommMethod { get; set; }

    /// <summary>
    /// 依据起始端口试探获取本地可用的主机地址(通讯使用)
    /// </summary>
    /// <param name="ipEndPoint">可用的监控对象</param>
    /// <param name="startPort">起始测试端口</param>
    /// <param name="testCount">测试由起始端口开始的端口个数</param>
    /// <returns>起始端口的监听对象</returns>    
    public static bool TryGetAvailableListenPort(out IPEndPoint ipEndPoint,
      int startPort = 60000, int testCount = 200)
    {
      bool bRet = false;
      var port = 0;
      ipEndPoint = null;

      // Invalid arguments skip all probing, so the method returns false with ipEndPoint still
      // null.
      if (testCount > 0 && startPort > 0 && startPort <= 65535)
      {
        Socket socket;
        IPEndPoint testIPEndPoint;

        var hosts = Dns.GetHostAddresses(Dns.GetHostName());
        IPAddress ipAddress;
        if (hosts != null && hosts.Length > 0
          && TryGetAvailableIPV4(out ipAddress) && ipAddress != IPAddress.None)
        {
          port = startPort;
          // The loop stops after testCount ports or at 65535, whichever comes first; for example
          // startPort 65500 with testCount 200 probes only the 36 ports 65500 to 65535.
          for (var count = 0; count < testCount && port <= 65535; count++, port++)
          {
            try
            {
              testIPEndPoint = new IPEndPoint(ipAddress, port);

              socket = new Socket(AddressFamily.InterNetwork,
                SocketType.Stream, ProtocolType.Tcp);

              socket.Bind(testIPEndPoint);
              socket.Listen(1);
              // The probe socket is closed before returning, so the caller receives an endpoint
              // rather than a bound socket.
              socket.Close();
              socket.Dispose();
              socket = null;
              ipEndPoint = testIPEndPoint;
              bRet = true;
            }
            catch (Exception e)
            {
              Log.WriteLog(
                string.Format("获取本地可用的监听端口异常, 原因: {0}", e.Message));
              // A bind or listen failure, such as a port already in use, is logged and the next
              // port is tried; the break below is reached only after a success.
              continue;
            }
            break;
          }
        }
      }
      return bRet;
    }

    /// <summary>
    /// 获取本机可用的V4IP地址，当前取第一个有效的
    /// </summary>
    /// <param name="ipAddressV4">本机可用的V4IP地址</param>
    public static bool TryGetAvailableIPV4(out System.Net.IPAddress ipAddressV4)
    {
      bool bRet = false;
      ipAddressV4 = IPAddress.None;
      IPAddress[] ipAddressArrayEx = Dns.GetHostAddresses(Dns.GetHostName());
      if (ipAddressArrayEx != null && ipAddressArrayEx.Length > 0)
      {
        foreach (IPAddress ipAddress in ipAddressArrayEx)
        {
          // The pattern accepts only dotted four-group text, so IPv6 addresses, whose text uses
          // colons, are skipped; the first match in resolver order wins.
          if (Regex.IsMatch(ipAddress.ToString(),
            @"^(\d{1,3}\.){3}\d{1,3}$"))
          {
            ipAddressV4 = ipAddress;
            bRet = true;
            break;
          }
        }
      }
      return bRet;
    }

    /// <summary>
    /// 获取本机可用的V4IP地址，当前取第一个有效的
    /// </summary>
    /// <param name="ipAddressV4">本机可用的V4IP地址</param>
    public static bool TryGetAvailableIPV4(out string ipAddressV4)
    {
      bool bRet = false;
      IPAddress hostIp;
      // On failure the out value still holds the loopback text, but the method returns false so
      // callers can tell no address was found.
      ipAddressV4 = @"127.0.0.1";
      if (TryGetAvailableIPV4(out hostIp))
      {
        ipAddressV4 = hostIp.ToString();
        bRet = true;
      }
      return bRet;
    }
  }
}
