/*
 * Keeps one serial-port communicator per COM port alive and drives periodic polling of the devices
 * attached to it, leaving protocol details to subclasses. Two System.Timers.Timer instances run
 * independently. One reopens the port when it finds it closed, and the other calls
 * OnGetStateProcess. Each timer tears itself down when it fires and is recreated only after its
 * work ends, so passes never overlap and the interval is the gap between passes rather than a
 * fixed rate. Messages arriving on the communicator pass through a private handler to the abstract
 * OnMessageBagReceived.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Communication.SerialPorts;
using Selnetix.DataStructure;
using Selnetix.U20C.Protocol;
using Selnetix.U20C.Struct;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// Subclasses supply the head and bag types, the device type, state polling and message
    /// handling. The head type must derive from MessageBagHead, and the bag type needs a
    /// parameterless constructor.
    /// </summary>
    public abstract class BaseSPCommunicatorHelper<TMessageBagHead, TMessageBag> where TMessageBagHead : MessageBagHead where TMessageBag : MessageBag<TMessageBagHead>, new()
    {
        private SerialPortCommunicator<TMessageBagHead, TMessageBag> m_Comm;
        private System.Timers.Timer m_getStateTime;
        private System.Timers.Timer m_SPTime;
        #region 构造方法
        /// <summary>
        /// Both timers start here, before any derived constructor has run, so Comm is still null at
        /// this point. The first ticks come only after CheckSerialPortMillSec and
        /// GetDeviceStateMillSec (6000 and 4000 ms by default). By then the shown subclasses have
        /// assigned Comm.
        /// </summary>
        public BaseSPCommunicatorHelper(int com, Dictionary<int, BaseDeviceServerHandler> devServerDic)
        {
            this.COM = com;
            // The caller's dictionary is kept by reference, so entries added or removed later are
            // seen by the next polling pass.
            this.DevServerDic = devServerDic;
            this.StartCheckSerialPortTime();
            this.StartGetStateTime();
        }
        #endregion
        #region 属性
        /// <summary>
        /// 串口
        /// </summary>
        public int COM { get; set; }

        /// <summary>
        /// 是否繁忙，如果繁忙的话，不需要再搜寻门状态
        /// </summary>
        public bool IsBusy { get; set; }
        public abstract ObjectType TypeID { get; }

        public SerialPortCommunicator<TMessageBagHead, TMessageBag> Comm
        {
            get { return m_Comm; }
            set
            {
                m_Comm = value;
                if (m_Comm != null)
                {
                    // Removing before adding keeps a single subscription even if the same
                    // communicator is assigned more than once.
                    m_Comm.MessageBagReceived -= this.TcpClient_MessageBagReceived;
                    m_Comm.MessageBagReceived += this.TcpClient_MessageBagReceived;
                }
            }
        }

        /// <summary>
        /// 设备集合
        /// device.FuncParam存储-设备集合对应串口地址 Item2:设备对应索引
        /// DevService的GetServer返回的对象
        /// </summary>
        public Dictionary<int, BaseDeviceServerHandler> DevServerDic { get; set; }

        /// <summary>
        /// Reply timeout in milliseconds that subclasses pass to SendMessageBag while polling
        /// device state.
        /// </summary>
        protected virtual int TimeOutMillSec
        {
            get
            {
                return 6000;
            }
        }

        protected virtual int GetDeviceStateMillSec
        {
            get
            {
                return 4000;
            }
        }

        protected virtual int CheckSerialPortMillSec
        {
            get
            {
                return 6000;
            }
        }

        /// <summary>
        /// Inclusive address range scanned by DKSPCommunicatorHelper.SearchDevice; the defaults 1
        /// to 254 give 254 addresses.
        /// </summary>
        protected virtual int SearchMin
        {
            get
            {
                return 1;
            }
        }

        protected virtual int SearchMax
        {
            get
            {
                return 254;
            }
        }
        #endregion

        #region 搜索设备

        /// <summary>
        /// 搜索设备
        /// </summary>
        /// <param name="processAction"></param>
        public virtual void SearchDevice(Action<bool, int, SerialPortDeviceInfo> processAction)
        {

        }
        #endregion
        #region 通讯消息处理
        private void TcpClient_MessageBagReceived(object sender, MessageBagEventArgs<TMessageBagHead, TMessageBag> e)
        {
            this.OnMessageBagReceived(sender, e);
        }

        protected abstract void OnMessageBagReceived(object sender, MessageBagEventArgs<TMessageBagHead, TMessageBag> e);
        #endregion
        #region 开启搜索门状态
        public void StartGetStateTime()
        {
            // Stopping first discards any existing timer, so repeated calls leave exactly one live
            // state timer.
            this.StopGetStateTime();
            this.m_getStateTime = new System.Timers.Timer();
            this.m_getStateTime.Interval = this.GetDeviceStateMillSec;
            this.m_getStateTime.Elapsed += this.m_Elapsed;
            this.m_getStateTime.Start();
        }

        public void StopGetStateTime()
        {
            if (m_getStateTime != null)
            {
                m_getStateTime.Stop();
                m_getStateTime.Elapsed -= this.m_Elapsed;
                m_getStateTime = null;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The timer is removed first, and the next one starts only
        /// from the callback given to OnGetStateProcess. A slow pass, such as several devices each
        /// waiting out a 6000 ms timeout, therefore delays the next pass instead of overlapping it.
        /// </summary>
        private void m_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.StopGetStateTime();

            try
            {
                this.OnGetStateProcess(() =>
                {
                    this.StartGetStateTime();
                });
            }
            catch (Exception ex)
            {
                // If OnGetStateProcess throws, the timer is restarted here so polling continues.
                Log.WriteLog(string.Format("控制器获取状态时钟异常 原因:{0}", ex.Message), LogLevel.Error);
                this.StartGetStateTime();
            }
        }

        /// <summary>
        /// 获取门状态\状态
        /// </summary>
        protected abstract void OnGetStateProcess(Action callback);
        #endregion
        #region SP重连计时器
        public void StartCheckSerialPortTime()
        {
            this.StopCheckSerialPortTime();
            this.m_SPTime = new System.Timers.Timer();
            this.m_SPTime.Interval = this.CheckSerialPortMillSec;
            this.m_SPTime.Elapsed += this.m_CheckSerialPort_Elapsed;
            this.m_SPTime.Start();
        }

        public void StopCheckSerialPortTime()
        {
            if (m_SPTime != null)
            {
                m_SPTime.Stop();
                m_SPTime.Elapsed -= this.m_CheckSerialPort_Elapsed;
                m_SPTime = null;
            }
        }

        /// <summary>
        /// Checks only whether the port is open and tries to reopen it; the error text from
        /// OpenSerialPort is not used.
        /// </summary>
        private void m_CheckSerialPort_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.StopCheckSerialPortTime();
            try
            {
                if (!this.Comm.IsOpen)//如果串口关闭
                {
                    string errMsg;
                    this.Comm.OpenSerialPort(out errMsg);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("DK402_SP串口设备检测串口连接异常 原因:{0}", ex.Message), LogLevel.Error);
                // After an exception, both this call and the finally block start the timer. The
                // second call stops the first, so only one timer survives.
                this.StartCheckSerialPortTime();
            }
            finally
            {
                this.StartCheckSerialPortTime();
            }
        }
        #endregion
    }
}
