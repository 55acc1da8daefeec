/*
 * Discovers DK-series devices by broadcasting over UDP to port 5050, and can push new IP, mask and
 * gateway settings to a device identified by its MAC. Single creates one UdpClient on a port the
 * OS chooses and starts an endless receive loop. GetControllerList stores the callback, Seach
 * resets the result dictionary and broadcasts, and a 50 ms timer hands the dictionary to the
 * callback once DEFAULT_WAIT ms have passed without an accepted reply. Replies are decoded at
 * fixed byte positions and keyed by MAC. Set sends one configuration frame and waits for no
 * answer.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace Selnetix.Search
{
    #region 声明
    /// <summary>
    /// 参数变更时执行
    /// </summary>
    /// <param name="e"></param>
    public delegate void ReceivedParamHandler(DevParamEventArgs e);

    /// <summary>
    /// 搜索工具类支持的设备类型
    /// </summary>
    public enum SearchType
    {
        /// <summary>
        /// The values are explicit, so each device type keeps a fixed integer.
        /// </summary>
        Selnetix_DK=0,
        Selnetix_BL=1,
        Selnetix_F395=2,
        Selnetix_F397=3
    }
    #endregion

    /// <summary>
    /// 搜索控制器 DK系列设备
    /// </summary>
    public class SearchToDK
    {
        #region 外部使用的方法

        /// <summary>
        /// 端口
        /// </summary>
        public const int PORT = 5050;

        /// <summary>
        /// 单例对象
        /// </summary>
        private static SearchToDK m_Single;

        /// <summary>
        /// UDP请求客户端
        /// </summary>
        public UdpClient m_UdpClient { get; private set; }

        /// <summary>
        /// 搜索记录
        /// </summary>
        private Dictionary<string, BaseControllerParams> ControllerDic;

        /// <summary>
        /// 查询设备参数时的回调
        /// </summary>
        private Action<Dictionary<string, BaseControllerParams>> GetCallback;

        /// <summary>
        /// 设置设备参数时的回调
        /// </summary>
        private Action SetCallback;

        /// <summary>
        /// 最后请求时间
        /// </summary>
        private DateTime RequestTime;

        /// <summary>
        /// 计时器
        /// </summary>
        private System.Timers.Timer m_Timer;

        /// <summary>
        /// 等待间隔
        /// </summary>
        public const int DEFAULT_WAIT = 5000;

        /// <summary>
        /// 恒定的开头
        /// </summary>
        public const string FIX_HEAD = "CHIYU TECH INC.";

        /// <summary>
        /// 固定的结尾IP地址
        /// </summary>
        public const string END_IP = "255.255.255.255";

        /// <summary>
        /// 单例入口
        /// </summary>
        public static SearchToDK Single
        {
            // Created on first access. This is the only place the receive loop is started.
            get
            {
                if (m_Single == null)
                {
                    m_Single = new SearchToDK();

                    //UDP系统将自动生成客户端端口和IP，默认IP取决于系统路由，一般来说会接网卡交给路由器用的IP。
                    m_Single.m_UdpClient = new UdpClient(new IPEndPoint(IPAddress.Any, 0));

                    //收包
                    m_Single.Received();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 查询控制器列表
        /// </summary>
        /// <param name="resultAction"></param>
        public void GetControllerList(Action<Dictionary<string, BaseControllerParams>> resultAction)
        {
            // Starts the quiet-period clock, which each accepted reply pushes forward.
            RequestTime = DateTime.Now;
            GetCallback = resultAction;

            //发包
            Seach();
            StartTime();
        }

        /// <summary>
        /// 处理终端搜索，应该发的包。
        /// </summary>
        private void Seach()
        {
            // Cleared before sending, so results from the previous search are dropped.
            ControllerDic = new Dictionary<string, BaseControllerParams>();
            try
            {
                // The FIX_HEAD text is encoded as UTF-8 and passed through WriteByteArrayV2, then
                // followed by five zero bytes.
                byte[] buff = Encoding.UTF8.GetBytes(FIX_HEAD);
                MemoryStream mStream = new MemoryStream();
                BaseParseUtility.WriteByteArrayV2(mStream, buff);
                mStream.WriteByte(0x00);
                mStream.WriteByte(0x00);
                mStream.WriteByte(0x00);
                mStream.WriteByte(0x00);

                mStream.WriteByte(0x00);
                byte[] bufferT = mStream.ToArray();

                //广播IP：255.255.255.255
                this.m_UdpClient.Send(bufferT, bufferT.Length, new IPEndPoint(
                        IPAddress.Parse(SearchToDK.END_IP), SearchToDK.PORT));
            }
            catch (Exception e)
            {
                // Failures are logged. The timer still starts, so the callback receives an empty
                // dictionary after the wait.
                Log.WriteLog(String.Format("发送搜索命令时异常 原因：{0}", e.Message));
            }
        }

        /// <summary>
        /// 监听
        /// </summary>
        private void Received()
        {
            //非阻塞式方法
            Task.Factory.StartNew(Ite);
        }

        /// <summary>
        /// 设置设备
        /// </summary>
        /// <param name="newParams"></param>
        public void Set(BaseControllerParams newParams)
        {
            byte[] FixHeadBy = Encoding.UTF8.GetBytes(FIX_HEAD);
            List<byte> TempList = new List<byte>();
            if (newParams != null)
            {

                // If any address field is blank, the method returns silently without sending
                // anything.
                if (string.IsNullOrWhiteSpace(newParams.IP) ||
                    string.IsNullOrWhiteSpace(newParams.MAC) ||
                    string.IsNullOrWhiteSpace(newParams.SubMask) ||
                    string.IsNullOrWhiteSpace(newParams.Gateway))
                {
                    return;
                }

                // MAC, IP and mask must pass RegexHelper. Otherwise nothing is sent.
                if (RegexHelper.CheckMAC(newParams.MAC) &&
                    RegexHelper.CheckIPAddress(newParams.IP) && RegexHelper.CheckIPAddress(newParams.SubMask))
                {
                    // The frame is the raw header bytes, the fixed bytes 00 02 00 00 00, and then
                    // MAC, IP, mask and gateway as raw bytes. With a six-part MAC, that totals
                    // 15+5+6+4+4+4 = 38 bytes.
                    TempList.AddRange(FixHeadBy);//固定名字
                    TempList.AddRange(new byte[] { 0x00, 0x02, 0x00, 0x00, 0x00 });

                    // The MAC is split on ':' or '-', and each part is parsed as hex. For example,
                    // "00-1A-2B-3C-4D-5E" gives 0x00 0x1A 0x2B 0x3C 0x4D 0x5E.
                    TempList.AddRange(newParams.MAC.Split(new string[] { ":", "-" }, StringSplitOptions.RemoveEmptyEntries).
                        Select(c => Convert.ToByte(c, 16)).ToArray());//MAC
                    TempList.AddRange(newParams.IP.Split('.').ToList().Select(c => Convert.ToByte(c)).ToArray());//IP
                    TempList.AddRange(newParams.SubMask.Split('.').ToList().Select(c => Convert.ToByte(c)).ToArray());
                    TempList.AddRange(newParams.Gateway.Split('.').ToList().Select(c => Convert.ToByte(c)).ToArray());

                    m_UdpClient.Send(TempList.ToArray(), TempList.Count, new IPEndPoint(
                    IPAddress.Parse(SearchToDK.END_IP), SearchToDK.PORT));
                }
            }
        }
        #endregion

        /// <summary>
        /// 开始时间
        /// </summary>
        private void StartTime()
        {
            m_Timer = new System.Timers.Timer();
            // Ticking every 50 ms bounds how long after the quiet period the callback fires.
            m_Timer.Interval = 50;
            m_Timer.Elapsed += new ElapsedEventHandler(m_Timer_Elapsed);
            m_Timer.Start();
        }

        /// <summary>
        /// 时间结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            double difTime = (DateTime.Now - RequestTime).TotalMilliseconds;
            // The lock and the null check ensure that only one tick invokes the callback, even if
            // Elapsed events overlap. Later ticks find GetCallback null.
            lock (AddLock)
            {
                if (difTime > DEFAULT_WAIT)
                {
                    //结束操作
                    if (GetCallback != null)
                    {
                        GetCallback(ControllerDic);
                        GetCallback = null;
                        StopTimer();
                    }
                }
            }
        }

        /// <summary>
        /// 停止计时器
        /// </summary>
        private void StopTimer()
        {
            // Unsubscribes the handler and disposes the timer. The next request builds a fresh
            // one.
            m_Timer.Stop();
            m_Timer.Elapsed -= new ElapsedEventHandler(m_Timer_Elapsed);
            m_Timer.Dispose();
        }

        /// <summary>
        /// 接收
        /// </summary>
        private void Ite()
        {
            //匿名结构通过引用传入，将用于记录接收到的数据报来自哪里的
            IPEndPoint point = new IPEndPoint(IPAddress.Parse(END_IP), PORT);
            // Runs for the life of the process on the task started by Received.
            while (true)
            {
                //接收数据报                 
                try
                {
                    Byte[] receviceBuffers = this.m_UdpClient.Receive(ref point);
                    // Only datagrams longer than 510 bytes are decoded, and only those move
                    // RequestTime forward. Shorter ones are ignored and do not delay the callback.
                    if (receviceBuffers.Length > 510)
                    {
                        // Layout: a 16-byte serial at 36–51, a 32-byte model at 52–83, then fixed
                        // indexes 84–87 for IP, 88–91 for mask, 92–95 for gateway and 96–101 for
                        // MAC.
                        int offSet = 36;
                        RequestTime = DateTime.Now;
                        BaseControllerParams param = new BaseControllerParams();

                        // NUL padding becomes spaces and is then trimmed, so the name comparisons
                        // below match.
                        param.SerialNumber = BaseParseUtility.ReadASCII(receviceBuffers, ref offSet, 16).Replace('\0', ' ').Trim();
                        param.Model = BaseParseUtility.ReadASCII(receviceBuffers, ref offSet, 32).Replace('\0', ' ').Trim();
                        // Two reported names map to CU-DK402, and one maps to OS-S7.
                        if (param.Model == "SELNETIX Serial Server" ||
                            param.Model == "SELNETIX DK402/202")
                            param.Model = "CU-DK402";
                        if (param.Model == "SELNETIX WT116")
                            param.Model = "OS-S7";
                        param.IP = String.Format("{0:D}.{1:D}.{2:D}.{3:D}", receviceBuffers[84],
                            receviceBuffers[85], receviceBuffers[86], receviceBuffers[87]);//IP地址
                        param.SubMask = String.Format("{0:D}.{1:D}.{2:D}.{3:D}", receviceBuffers[88],
                            receviceBuffers[89], receviceBuffers[90], receviceBuffers[91]);//子网掩码
                        param.Gateway = String.Format("{0:D}.{1:D}.{2:D}.{3:D}", receviceBuffers[92],
                            receviceBuffers[93], receviceBuffers[94], receviceBuffers[95]);//网关
                        param.MAC = String.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", receviceBuffers[96],
                            receviceBuffers[97], receviceBuffers[98], receviceBuffers[99], receviceBuffers[100],
                            receviceBuffers[101]);//MAC地址
                        // Unlike the BL search, no DeviceConfig filter applies here. The first
                        // reply for each MAC is kept.
                        if (ControllerDic != null && !ControllerDic.ContainsKey(param.MAC))
                            ControllerDic.Add(param.MAC, param);
                    }
                }
                catch (Exception e)
                {
                    // Errors on a single datagram are logged, and receiving continues.
                    Log.WriteLog(String.Format("接收搜索控制器时异常 原因：{0}", e.Message));
                }
            }
        }
        /// <summary>
        /// Locked only in the timer handler. The receive loop does not take it.
        /// </summary>
        private object AddLock = new object();
    }
}
