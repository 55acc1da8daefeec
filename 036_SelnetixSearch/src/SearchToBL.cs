/*
 * Finds BL-series controllers on the local network by broadcasting a framed search packet over UDP
 * to port 8101 and collecting the replies into a dictionary keyed by MAC. The Single accessor
 * creates one shared UdpClient on a port the OS chooses and starts a background receive loop, Ite,
 * that never exits. GetControllerList stores the callback, broadcasts, and starts a 50 ms timer.
 * Every received datagram moves RequestTime forward, so the callback fires once no datagram has
 * arrived for more than DEFAULT_WAIT milliseconds, and then the timer is torn down. ControllerDic,
 * GetCallback and RequestTime are shared by the caller's thread, the receive task and the timer
 * thread.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace Selnetix.Search
{
    /// <summary>
    /// 搜索控制器 BL系列设备
    /// </summary>
    public class SearchToBL
    {
        #region 外部使用的方法

        /// <summary>
        /// 端口
        /// </summary>
        public const int PORT = 8101;

        /// <summary>
        /// 单例对象
        /// </summary>
        private static SearchToBL m_Single;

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
        /// 单例入口
        /// </summary>
        public static SearchToBL Single
        {
            // Created on first access. Received is called only here, so replies are read only
            // after Single has been touched once.
            get
            {
                if (m_Single == null)
                {
                    m_Single = new SearchToBL();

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
            // Accumulated as a long, so summing every byte of the frame cannot overflow before the
            // modulo is taken.
            long sum = 0;
            // Starts the quiet-period clock, which the receive loop pushes forward on each
            // datagram.
            RequestTime = DateTime.Now;
            GetCallback = resultAction;

            //发包
            MemoryStream mStream = new MemoryStream();
            // The frame starts with 0x7E and puts sixteen ASCII '0' characters in the SN slot.
            // Both ID slots carry uint.MaxValue, which gives the same bytes in either byte order.
            BaseParseUtility.WriteObject(mStream, (byte)0x7E);
            BaseParseUtility.WriteObjectASCII(mStream, "0000000000000000");//SN
            BaseParseUtility.WriteObject(mStream, uint.MaxValue);//模块ID
            BaseParseUtility.WriteObjectRev(mStream, uint.MaxValue);//用户ID
            BaseParseUtility.WriteObject(mStream, (byte)0x01);//发包人，固定0x01，上位机
            BaseParseUtility.WriteObject(mStream, (byte)0xFE);//发包命令
            BaseParseUtility.WriteObject(mStream, (byte)0x00);//请求类型，搜索为0x00
            BaseParseUtility.WriteObjectRev(mStream, 0x02);//数据包长度  包含模块ID  有效数据
            // Random.Next excludes its upper bound, so the packet number falls in 1..65529.
            BaseParseUtility.WriteObjectRev(mStream, (ushort)(new Random()).Next(1, 65530));//分包包号
            // These two zero bytes are placeholders that are overwritten below by the checksum and
            // the closing 0x7E.
            BaseParseUtility.WriteObject(mStream, (byte)0x00);//插入一字节备用
            BaseParseUtility.WriteObject(mStream, (byte)0x00);//校验和备用，插入一字节备用
            byte[] buffer = mStream.ToArray();
            // The checksum covers everything between the opening 0x7E and the two placeholder
            // bytes, that is, Length-3 bytes starting at index 1.
            byte[] bufferTmp = new byte[buffer.Length-3];
            Array.Copy(buffer, 1, bufferTmp, 0, buffer.Length - 3);
            for (int i = 0; i < bufferTmp.Length; i++)
            {
                sum = sum + bufferTmp[i];           
            }
            // Only the low byte of the sum is kept. For a byte sum of 0x0A3C, the checksum byte is
            // 0x3C.
            buffer[buffer.Length - 2] = (byte)(sum % 0x100);//字节和计算
            buffer[buffer.Length - 1] = (byte)0x7E;
            // Send replaces ControllerDic before broadcasting, so results from a previous search
            // are discarded. The timer starts only after the packet is sent or the send failure
            // has been logged.
            Send(buffer);
            StartTime();
        }

        /// <summary>
        /// 设置网络唯一识别码
        /// </summary>
        /// <param name="param"></param>
        /// <param name="resultAction"></param>
        public void SetNetIdentity(BLControllerParams param, Action<bool> resultAction)
        {
            //发包
            MemoryStream mStream = new MemoryStream();
            // Builds a set frame with request type 0x01. It carries the device's own serial
            // number, module ID and BCD-encoded password in the slots where the search frame has
            // fixed values.
            BaseParseUtility.WriteObject(mStream, (byte)0x7E);
            BaseParseUtility.WriteObjectASCII(mStream, param.SerialNumber);//SN
            BaseParseUtility.WriteObject(mStream, param.Identity);//模块ID
            FormatConvertHelper.PasswordToBCD(mStream, param.Password);//用户ID
            BaseParseUtility.WriteObject(mStream, (byte)0x01);//发包人，固定0x01，上位机
            BaseParseUtility.WriteObject(mStream, (byte)0xFE);//发包命令
            BaseParseUtility.WriteObject(mStream, (byte)0x01);//请求类型，设置为0x01
            BaseParseUtility.WriteObjectRev(mStream, 0x02);//数据包长度  包含模块ID  有效数据
            BaseParseUtility.WriteObjectRev(mStream, param.Identity);//分包包号
            BaseParseUtility.WriteObject(mStream, (byte)0x00);//插入一字节备用
            BaseParseUtility.WriteObject(mStream, (byte)0x00);//校验和备用，插入一字节备用
        }

        /// <summary>
        /// 发送搜索命令
        /// </summary>
        /// <param name="buff"></param>
        public void Send(Byte[] buff)
        {
            // Each send starts an empty result set. The receive loop fills it, and the timer hands
            // it to the callback.
            ControllerDic = new Dictionary<string, BaseControllerParams>();
            try
            {                
                //广播IP：255.255.255.255
                this.m_UdpClient.Send(buff, buff.Length, new IPEndPoint(IPAddress.Broadcast, PORT));  
            }
            catch (Exception e)
            {
                // Send failures are logged and swallowed. The timer still starts, so the callback
                // receives the empty dictionary after DEFAULT_WAIT.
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
        /// 开始时间
        /// </summary>
        private void StartTime()
        {
            // A new timer is created for each request. Because it ticks every 50 ms, the callback
            // fires within about 50 ms of the quiet period ending.
            m_Timer = new System.Timers.Timer();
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
            // Measured from the later of the request time and the last received datagram. For
            // example, a search at t=0 with its last reply at t=1200 ms fires on the first tick
            // after t=6200 ms.
            double difTime = (DateTime.Now - RequestTime).TotalMilliseconds;
            // The lock and the null check ensure that only one tick invokes the callback, even if
            // Elapsed events overlap on pool threads. Clearing GetCallback stops any tick already
            // queued from calling it again.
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
            // Unsubscribes the handler and disposes the timer. StartTime builds a fresh timer for
            // the next request.
            m_Timer.Stop();
            m_Timer.Elapsed -= new ElapsedEventHandler(m_Timer_Elapsed);
            m_Timer.Dispose();
        }
        #endregion

        /// <summary>
        /// 接收
        /// </summary>
        private void Ite()
        {
            // Receive overwrites point with each sender's endpoint. The initial broadcast value is
            // never used to filter replies.
            IPEndPoint point = new IPEndPoint(IPAddress.Broadcast, PORT);
            while (true)
            {
                //接收数据报                 
                try
                {                    
                    //匿名结构通过引用传入，将用于记录接收到的数据报来自哪里的
                    Byte[] receviceBuffers = this.m_UdpClient.Receive(ref point);
                    // Every datagram, including one that fails the frame check below, pushes
                    // RequestTime forward and lengthens the wait.
                    RequestTime = DateTime.Now;

                    // Only frames longer than two bytes that begin and end with 0x7E are decoded.
                    // Everything else is ignored.
                    if (receviceBuffers.Length > 2 && receviceBuffers[0] == 0x7E && receviceBuffers[receviceBuffers.Length - 1] == 0x7E)
                    {
                        //解密
                        Byte[] buff = BLSearchHanlder.DecipheringTranslate(receviceBuffers);

                        // Starts at index 1 to skip the opening 0x7E.
                        int offSet = 1;

                        BLControllerParams bl = new BLControllerParams();
                        bl.Identity = BaseParseUtility.ReadUInt32Rev(buff, ref offSet);
                        // Model is the first 8 ASCII characters of the serial field. The offset is
                        // then rewound by 8, so the full 16-character SerialNumber is read from
                        // the same position.
                        bl.Model = BaseParseUtility.ReadASCII(buff, ref offSet, 8);
                        if (bl.Model == "MC-5816A")
                            bl.Model = "CU-DT16";
                        offSet -= 8;
                        bl.SerialNumber = BaseParseUtility.ReadASCII(buff, ref offSet, 16);
                        bl.Password = FormatConvertHelper.BCDToPassword(buff, ref offSet, 4);//密码
                        // The three block lengths are summed to choose a layout. A sum of 0x37
                        // (for example 0x00+0x00+0x37) or 0x12F (for example 0xFF+0x30+0x00) is
                        // decoded. Sums from 0x22 to 0x25, and any other sum, leave the reply
                        // unrecorded.
                        byte len1 = BaseParseUtility.ReadByte(buff, ref offSet);//数据块长度1
                        byte len2 = BaseParseUtility.ReadByte(buff, ref offSet);//数据块长度2
                        byte len3 = BaseParseUtility.ReadByte(buff, ref offSet);//数据块长度3

                        int len = len1 + len2 + len3;
                        offSet += 3;//跳过功能块
                        switch (len)
                        {
                            case 0x22:
                            case 0x23:
                            case 0x24:
                            case 0x25:
                                break;
                            case 0x37:
                            case 0x12F:

                                // Each fixed field below is read from offSet+1 onward, so offSet
                                // trails the next unread byte by one. MAC bytes are printed as
                                // two-digit upper-case hex joined by colons, and addresses as
                                // dotted decimals.
                                bl.MAC = String.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", 
                                    buff[offSet + 1], buff[offSet + 2], buff[offSet + 3], buff[offSet + 4], buff[offSet + 5], buff[offSet + 6]);
                                offSet += 6;//跳过MAC段

                                bl.IP = String.Format("{0:D}.{1:D}.{2:D}.{3:D}", buff[offSet + 1],
                                   buff[offSet + 2], buff[offSet + 3], buff[offSet + 4]);
                                offSet += 4;//跳过IP端
                                bl.SubMask = String.Format("{0:D}.{1:D}.{2:D}.{3:D}", buff[offSet + 1],
                                    buff[offSet + 2], buff[offSet + 3], buff[offSet + 4]);
                                offSet += 4;//跳过子网端
                                bl.Gateway = String.Format("{0:D}.{1:D}.{2:D}.{3:D}", buff[offSet + 1],
                                   buff[offSet + 2], buff[offSet + 3], buff[offSet + 4]);
                                offSet += 4;//跳过网关端
                                bl.DNS = String.Format("{0:D}.{1:D}.{2:D}.{3:D}", buff[offSet + 1],
                                   buff[offSet + 2], buff[offSet + 3], buff[offSet + 4]);
                                offSet += 4;//跳过 DNS端
                                bl.ReserveDNS = String.Format("{0:D}.{1:D}.{2:D}.{3:D}", buff[offSet + 1],
                                    buff[offSet + 2], buff[offSet + 3], buff[offSet + 4]);
                                // Adding 5 instead of 4 closes the one-byte lag. If p is the
                                // offset after the function block, the reserve DNS occupies
                                // p+23..p+26 and offSet becomes p+27, where the mode byte is read.
                                offSet += 5;//跳过 备用DNS端+保留端  1位

                                // From here on, the Read helpers advance offSet themselves.
                                bl.Mode = (TcpWorkMode)BaseParseUtility.ReadByte(buff, ref offSet);//工作模式段
                                bl.LocalTcpPort = BaseParseUtility.ReadUInt16Rev(buff, ref offSet);//TCP端口链接设置端
                                bl.LocalUdpPort = BaseParseUtility.ReadUInt16Rev(buff, ref offSet);//UDP端口链接设置端
                                bl.TargetPort = BaseParseUtility.ReadUInt16Rev(buff, ref offSet);//目标端口链接设置端
                                // The ports are read with ReadUInt16Rev, so offSet is on the target IP itself.
                                bl.TargetIP = String.Format("{0:D}.{1:D}.{2:D}.{3:D}", buff[offSet],
                                    buff[offSet + 1], buff[offSet + 2], buff[offSet + 3]);
                                offSet += 4;//跳过目标 IP端
                                bl.UseAutoIP = BaseParseUtility.ReadByte(buff, ref offSet) > 0;
                                // A 99-byte NUL-padded field whose NULs become spaces before
                                // trimming.
                                bl.TargetDomainName = BaseParseUtility.ReadASCII(buff, ref offSet, 99).Replace('\0', ' ').Trim();
                                //对设备过滤
                                if (ControllerDic != null && DeviceConfig.Single.DeviceInfoDic.ContainsKey(bl.Model)
                                    && DeviceConfig.Single.DeviceInfoDic[bl.Model].IsUse
                                    && !ControllerDic.ContainsKey(bl.MAC))
                                {
                                    ControllerDic.Add(bl.MAC, bl);//信息记录
                                }
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors on a single datagram, including buffers too short for the fixed
                    // offsets, are logged and the loop keeps receiving.
                    Log.WriteLog(String.Format("接收搜索控制器时异常 原因：{0}", e.Message));
                }
            }
        }
        /// <summary>
        /// Locked only around the timer's callback handoff. The receive loop adds to ControllerDic
        /// without taking it.
        /// </summary>
        private object AddLock = new object();
    }
}
