/*
 * Polls one LED device on a repeating five-second timer and reports whether it is online. Connect
 * starts the timer. Each tick stops the timer, reads the power state through the shared LEDHelper
 * singleton, pings the device IP, sets State and raises LEDState. It then restarts the timer
 * unless DisConnect or Dispose has set the stop flag. Setting the flag and restarting both happen
 * under one lock, so a tick that finishes after DisConnect cannot start the timer again.
 */
using System;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Devices
{
    public class LEDHandler
    {
        public LEDHandler(LED device)
        {
            CurrentLED = device;
        }

        public DeviceState State
        {
            get;
            private set;
        }

        /// <summary>
        /// 保活时间 5秒
        /// </summary>
        protected int KeepAliveSec { get { return 5 * 1000; } }

        public LED CurrentLED
        {
            get;
            internal set;
        }

        System.Timers.Timer m_keepAliveTime;

        /// <summary>
        /// Static because every handler shares the single LEDHelper.Single instance. Init followed
        /// by GetPowerState must run as one unit, or another handler's Init could switch the device
        /// between the two calls.
        /// </summary>
        private static readonly object s_ledHelperLock = new object();
        private readonly object m_keepAliveLock = new object();
        private volatile bool m_keepAliveStopped;


        public  void Connect(Action<bool> resultAction = null)
        {
            StartKeepAliveTime();
        }

        public void DisConnect(Action<bool> resultAction = null)
        { 
            lock (m_keepAliveLock)
            {
                m_keepAliveStopped = true;
                StopKeepAliveTime();
            }
        }

        internal virtual void Dispose()
        {
            DisConnect();
        }

        /// <summary>
        /// 保活，判断设备状态
        /// </summary>
        protected virtual void OnKeepAlive()
        {
        }

        /// <summary>
        /// 开启保活计时器
        /// </summary>
        public void StartKeepAliveTime()
        {
            StopKeepAliveTime();
            m_keepAliveStopped = false;
            // StopKeepAliveTime above sets the field to null, so every start builds a new timer
            // with a fresh Elapsed subscription.
            if (m_keepAliveTime == null)
            {
                m_keepAliveTime = new System.Timers.Timer();
                m_keepAliveTime.Elapsed += new System.Timers.ElapsedEventHandler(m_KeepAlive_Elapsed);
            }

            // Interval is in milliseconds, so the 5000 from KeepAliveSec gives one tick every five
            // seconds.
            m_keepAliveTime.Interval = KeepAliveSec;
            m_keepAliveTime.Start();
        }

        /// <summary>
        /// 停止保活计时器
        /// </summary>
        public void StopKeepAliveTime()
        {
            if (m_keepAliveTime != null)
            {
                m_keepAliveTime.Stop();
                m_keepAliveTime.Elapsed -= new System.Timers.ElapsedEventHandler(m_KeepAlive_Elapsed);
                m_keepAliveTime = null;
            }
        }

        /// <summary>
        /// 检测保活
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_KeepAlive_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopping first means a slow ping cannot overlap the next tick; the finally block
            // starts a new timer afterwards.
            StopKeepAliveTime();

            try
            {
                if (CurrentLED != null)
                {
                    int iPowerStatus;
                    lock (s_ledHelperLock)
                    {
                        LEDHelper.Single.Init(CurrentLED);
                        iPowerStatus = LEDHelper.Single.GetPowerState();
                    }
                    //LED状态的判断条件： 1.如果ping通,且iPowerStatus为0或1为在线 2.其他状态为离线状态
                    if (Selnetix.Comm.NetHelper.CheckIP(CurrentLED.IP) && Selnetix.Comm.NetHelper.Ping(this.CurrentLED.IP))
                    {
                        // Example: if the ping succeeds and the power state is 2, State is
                        // Offline; with a power state of 0 or 1 it is Online.
                        this.State = (iPowerStatus == 0 || iPowerStatus == 1) ? DeviceState.Online : DeviceState.Offline;
                    }
                    else
                    {
                        this.State = DeviceState.Offline;
                    }
                    // Raised after every completed check, whether or not State changed.
                    OnLEDState(new LEDEventArgs(this));
                }
            }
            catch (Exception ex)
            {
                Selnetix.Comm.Log.WriteLog("LED设备保活异常 原因：" + ex.Message, Selnetix.Comm.LogLevel.Error);
            }
            finally
            {
                // The finally block restarts the timer whether or not the check threw, so checks
                // continue every five seconds until DisConnect or Dispose is called.
                lock (m_keepAliveLock)
                {
                    if (!m_keepAliveStopped)
                        StartKeepAliveTime();
                }
            }
        }

        #region 事件

        /// <summary>
        /// LED设备的状态通知
        /// </summary>
        public event LEDStatetHandler LEDState;
        /// <summary>
        /// LED设备的状态改变时触发事件
        /// </summary>
        public void OnLEDState(LEDEventArgs e)
        {
            // Copying to a local keeps the null check and the call on the same delegate if a
            // subscriber detaches in between.
            LEDStatetHandler handler = LEDState;
            if (null != handler)
                handler(e);
        }
        #endregion
    }
}
