/*
 * Defines the abstract base for a handler that manages one device connection. Subclasses supply
 * the connect, disconnect, state and port details, while the base keeps the Device, a fresh
 * DeviceStateInfo, a repeating keep-alive timer and six event lists. A subclass calls
 * StartKeepAliveTime once connected, and each timer tick calls the overridable OnKeepAlive until
 * StopKeepAliveTime or Dispose halts it. Event subscriptions are added and removed lock-free with
 * compare-and-swap loops, and the public On... methods invoke whichever handlers are present.
 * CheckValidTime compares a time reported by the device with the configured limit and raises
 * CheckTimeNotify when the device time is later.
 */
using System;
using System.Collections.Generic;
using Selnetix.DataStructure;
using System.Timers;
using Selnetix.Config;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// 设备连接管理者
    /// </summary>
    public abstract class BaseDeviceServerHandler
    {
        /// <summary>
        /// Created by the first StartKeepAliveTime call and reused afterwards; it is stopped but
        /// not released here, so a restart reuses the same timer and its single Elapsed
        /// subscription.
        /// </summary>
        private Timer m_keepAliveTime;

        /// <summary>
        /// Backing delegate lists for the events below; each is null until a handler is added and
        /// returns to null once the last one is removed.
        /// </summary>
        private DeviceStatetHandler m_DeviceConnect;
        private DeviceStatetHandler m_DeviceDisConnect;
        private DeviceStatetHandler m_DoorState;
        private DeviceActualTimeHandler m_DeviceActualTimeState;
        private ReadCardHandler m_ReadCardNotify;
        private EventHandler m_CheckTimeNotify;

        #region 属性
        /// <summary>
        /// 管理的类型
        /// </summary>
        public abstract ObjectType DeviceType { get; }

        /// <summary>
        /// 是否是连接状态
        /// </summary>
        public abstract bool IsConnect { get; }

        /// <summary>
        /// 串口名称
        /// </summary>
        public string PortName { get; protected set; }

        /// <summary>
        /// 控制器IP地址或 串口号名称
        /// </summary>
        public Device Device { get; protected set; }


        /// <summary>
        /// 服务器端口
        /// </summary>
        public abstract int ServerPort { get; }

        /// <summary>
        /// 设备状态信息（扩展消息信息）
        /// </summary>
        public DeviceStateInfo StateInfo { get; set; }

        /// <summary>
        /// 设备状态
        /// </summary>
        public abstract DeviceState State { get; }

        /// <summary>
        /// 超时毫秒数
        /// </summary>
        protected virtual int TimeOutMillSec { get { return (6000); } }

        /// <summary>
        /// 保持连接间隔毫秒数，（3秒读卡要求）
        /// </summary>
        protected virtual int KeepAliveSec { get { return 3000; } }

        /// <summary>
        /// 读状态数据时，每次读25条状态数据
        /// </summary>
        protected virtual int QueryCount { get { return 25; } }

        /// <summary>
        /// 是否处于繁忙状态
        /// </summary>
        public bool IsBusy { get; set; }

        #endregion





        /// <summary>
        /// 连接
        /// </summary>
        /// <param name="resultAction">返回连接结果</param>
        public abstract void Connect(Action<bool> resultAction = null);

        /// <summary>
        /// 断开连接
        /// </summary>
        /// <param name="resultAction">返回断开连接结果</param>
        public abstract void DisConnect(Action<bool> resultAction = null);


        /// <summary>
        /// 构造方法
        /// </summary>
        public BaseDeviceServerHandler(Device device) 
        {
            // Stored as given, with no null check.
            this.Device = device;
            // StateInfo starts as an empty object, so subclasses and callers can write into it
            // without testing for null; it is publicly settable and may be replaced later.
            StateInfo = new DeviceStateInfo();
        }

        /// <summary>
        /// 关闭和控制器连接
        /// </summary>
        public virtual void Close() 
        { 
        }

        /// <summary>
        /// 设置Tcp链接参数-如果设备不是网口方式，会被过滤
        /// </summary>
        /// <param name="device"></param>
        /// <param name="resultAction">回调方法</param>
        public virtual void SetTcpParams(Device device, Action<bool> resultAction = null)
        { }

        /// <summary>
        /// Only stops the keep-alive timer; connection teardown is left to Close, DisConnect or
        /// subclass overrides.
        /// </summary>
        internal virtual void Dispose()
        {
            this.StopKeepAliveTime();
        }


        /// <summary>
        /// Called on each timer tick and empty here. System.Timers.Timer raises Elapsed on a
        /// thread-pool thread, so overrides run off the caller's thread, and a slow override can
        /// overlap the next tick.
        /// </summary>
        protected virtual void OnKeepAlive()
        {
        }


        /// <summary>
        /// 开始长连接定时器
        /// </summary>
        protected void StartKeepAliveTime()
        {
            // Stopping first means repeated calls restart the countdown rather than leaving an
            // earlier one running.
            StopKeepAliveTime();

            // The handler is attached only when the timer is created, so repeated starts never
            // stack duplicate Elapsed subscriptions.
            if (m_keepAliveTime == null)
            {
                m_keepAliveTime = new Timer();
                m_keepAliveTime.Elapsed += new ElapsedEventHandler(m_KeepAlive_Elapsed);
                // The first tick comes after 5000 ms, and the elapsed handler then switches the
                // interval to KeepAliveSec. With the default 3000, ticks fall at 5 s, 8 s, 11 s
                // and so on. Because the timer is reused, a later restart keeps the last interval
                // set, so its first tick comes after 3000 ms.
                m_keepAliveTime.Interval = 5000;
            }
            // AutoReset keeps its default of true, so the timer keeps firing until it is stopped.
            m_keepAliveTime.Start();
        }

        /// <summary>
        /// 停止长连接定时器
        /// </summary>
        protected void StopKeepAliveTime()
        {
            // Does nothing when the timer was never created, so it may be called before
            // StartKeepAliveTime or more than once.
            if (m_keepAliveTime != null)
            {
                m_keepAliveTime.Stop();
            }
        }

        /// <summary>
        /// Timer callback: it brings the interval in line with KeepAliveSec, then hands the tick to
        /// the subclass.
        /// </summary>
        private void m_KeepAlive_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Checked on every tick, so a subclass whose KeepAliveSec returns a changing value
            // gets the new interval applied here. Setting Interval on a running
            // System.Timers.Timer restarts its countdown.
            if (m_keepAliveTime != null && m_keepAliveTime.Interval != KeepAliveSec)
            {
                m_keepAliveTime.Interval = KeepAliveSec;
            }
            // Runs after the interval update, so the next tick is already scheduled at the new
            // spacing while the override works.
            OnKeepAlive();
        }



        #region 事件
        /// <summary>
        /// 设备连接状态
        /// </summary>
        public event DeviceStatetHandler DeviceConnect
        {
                    // Reads the current list, builds a combined list and publishes it only if the
                    // field still holds the value that was read. If another thread changed the
                    // field in between, the loop retries with the newer list, so concurrent
                    // subscriptions are not lost.
                    add
                    {
                        DeviceStatetHandler e = this.m_DeviceConnect;
                        DeviceStatetHandler  d;
                        do
                        {
                            d = e;
                            // Combine with a null list returns the new handler alone, so the first
                            // subscription needs no special case.
                            DeviceStatetHandler a = (DeviceStatetHandler )System.Delegate.Combine(d, value);
                            // CompareExchange returns the value the field held before the call,
                            // and that value equals d only when the swap took place.
                            e = System.Threading.Interlocked.CompareExchange(ref this.m_DeviceConnect, a,d );
                        }
                        while ((object)e != (object)d);
                    }
                    // Follows the same retry pattern. Removing a handler that is not subscribed
                    // leaves the list unchanged, and removing the last one sets the field to null.
                    remove
                    {
                        DeviceStatetHandler  e = this.m_DeviceConnect;
                        DeviceStatetHandler  d;
                        do
                        {
                            d = e;
                            DeviceStatetHandler  a = (DeviceStatetHandler)System.Delegate.Remove(d, value);
                            e = System.Threading.Interlocked.CompareExchange(ref this.m_DeviceConnect, a, d);
                        }
                        while ((object)e != (object)d);
                    }
        }

        /// <summary>
        /// 设备连接状态
        /// </summary>
        public event DeviceStatetHandler DeviceDisConnect
        {
                // Uses the same compare-and-swap add and remove as DeviceConnect, applied to the
                // disconnect list that OnDeviceDisConnect raises.
                add
                {
                    DeviceStatetHandler e = this.m_DeviceDisConnect;
                    DeviceStatetHandler d;
                    do
                    {
                        d = e;
                        DeviceStatetHandler  a = (DeviceStatetHandler )System.Delegate.Combine(d, value);
                        e = System.Threading.Interlocked.CompareExchange(ref this.m_DeviceDisConnect, a, d);
                    }
                    while ((object)e != (object)d);
                }
            
                remove
                {
                    DeviceStatetHandler e = this.m_DeviceDisConnect;
                    DeviceStatetHandler d;
                    do
                    {
                        d = e;
                        DeviceStatetHandler a = (DeviceStatetHandler)System.Delegate.Remove(d, value);
                        e = System.Threading.Interlocked.CompareExchange(ref this.m_DeviceDisConnect, a, d);
                    }
                    while ((object)e != (object)d);
                }
        }


        /// <summary>
        /// 门禁状态（更准确地说是继电器输出状态,其实是指感应器的状态）
        /// </summary>
        public event DeviceStatetHandler DoorState
        {
                    // Uses the same pattern for door-state handlers, which OnDoorState raises.
                    add
                    {
                        DeviceStatetHandler  e = this.m_DoorState;
                        DeviceStatetHandler  d;
                        do
                        {
                            d = e;
                            DeviceStatetHandler a = (DeviceStatetHandler)System.Delegate.Combine(d, value);
                            e = System.Threading.Interlocked.CompareExchange(ref this.m_DoorState, a, d);
                        }
                        while ((object)e != (object)d);
                    }
                    remove
                    {
                        DeviceStatetHandler  e = this.m_DoorState;
                        DeviceStatetHandler d;
                        do
                        {
                            d = e;
                            DeviceStatetHandler a = (DeviceStatetHandler)System.Delegate.Remove(d, value);
                            e = System.Threading.Interlocked.CompareExchange(ref this.m_DoorState, a, d);
                        }
                        while ((object)e != (object)d);
                    }
        }


        /// <summary>
        /// 设备时间状态
        /// </summary>
        public event DeviceActualTimeHandler DeviceActualTimeState
        {
                    // Uses the same pattern, typed DeviceActualTimeHandler;
                    // OnDeviceActualTimeState raises it.
                    add
                    {
                        DeviceActualTimeHandler e = this.m_DeviceActualTimeState;
                        DeviceActualTimeHandler d;
                        do
                        {
                            d = e;
                            DeviceActualTimeHandler a = (DeviceActualTimeHandler)System.Delegate.Combine(d, value);
                            e = System.Threading.Interlocked.CompareExchange(ref this.m_DeviceActualTimeState, a, d);
                        }
                        while ((object)e != (object)d);
                    }
                    remove
                    {
                        DeviceActualTimeHandler e = this.m_DeviceActualTimeState;
                        DeviceActualTimeHandler d;
                        do
                        {
                            d = e;
                            DeviceActualTimeHandler a = (DeviceActualTimeHandler)System.Delegate.Remove(d, value);
                            e = System.Threading.Interlocked.CompareExchange(ref this.m_DeviceActualTimeState, a, d);
                        }
                        while ((object)e != (object)d);
                    }
        }




        /// <summary>
        /// 读卡状态 一旦识别到卡，就立即触发
        /// </summary>
        public event ReadCardHandler ReadCardNotify
        {
                    // Uses the same pattern for card-read handlers, which OnReadCard raises.
                    add
                    {
                        ReadCardHandler e = this.m_ReadCardNotify;
                        ReadCardHandler  d;
                        do
                        {
                            d = e;
                            ReadCardHandler a = (ReadCardHandler )System.Delegate.Combine(d, value);
                            e = System.Threading.Interlocked.CompareExchange(ref this.m_ReadCardNotify, a, d);
                        }
                        while ((object)e != (object)d);
                    }
            
                    remove
                    {
                        ReadCardHandler e = this.m_ReadCardNotify;
                        ReadCardHandler d;
                        do
                        {
                            d = e;
                            ReadCardHandler  a = (ReadCardHandler )System.Delegate.Remove(d, value);
                            e = System.Threading.Interlocked.CompareExchange(ref this.m_ReadCardNotify, a, d);
                        }
                        while ((object)e != (object)d);
                    }
        }


        /// <summary>
        /// 通知UI检查时间是否合法
        /// </summary>
        public event EventHandler CheckTimeNotify
        {
                    // Uses the same pattern with a standard EventHandler; OnValidTime raises it
                    // with this handler as sender.
                    add
                    {
                        EventHandler e = this.m_CheckTimeNotify;
                        EventHandler d;
                        do
                        {
                            d = e;
                            EventHandler a = (EventHandler)System.Delegate.Combine(d, value);
                            e = System.Threading.Interlocked.CompareExchange(ref this.m_CheckTimeNotify, a, d);
                        }
                        while ((object)e != (object)d);
                    }
                    remove
                    {
                        EventHandler e = this.m_CheckTimeNotify;
                        EventHandler d;
                        do
                        {
                            d = e;
                            EventHandler a = (EventHandler)System.Delegate.Remove(d, value);
                            e = System.Threading.Interlocked.CompareExchange(ref this.m_CheckTimeNotify, a, d);
                        }
                        while ((object)e != (object)d);
                    }
        }

        /// <summary>
        /// Public raiser, so subclasses and outside callers can both report a connection. Handlers
        /// run synchronously on the caller's thread, and an exception from one skips the rest and
        /// propagates to the caller. The same holds for the other On... methods.
        /// </summary>
        public void OnDeviceConnect(DeviceEventArgs e)
        {
            if (this.m_DeviceConnect != null)
            {
                this.m_DeviceConnect(e);
            }
        }
        public void OnDeviceDisConnect(DeviceEventArgs e)
        {
            if (this.m_DeviceDisConnect != null)
            {
                this.m_DeviceDisConnect(e);
            }
        }
        public void OnDoorState(DeviceEventArgs e)
        {
            if (this.m_DoorState != null)
            {
                this.m_DoorState(e);
            }
        }
        /// <summary>
        /// The time-state event carries SwingCardEventArgs, the type its delegate takes.
        /// </summary>
        public void OnDeviceActualTimeState(SwingCardEventArgs e)
        {
            if (this.m_DeviceActualTimeState != null)
            {
                this.m_DeviceActualTimeState(e);
            }
        }
        public void OnReadCard(ReadCardEventArgs e)
        {
            if (this.m_ReadCardNotify != null)
            {
                this.m_ReadCardNotify(e);
            }
        }

        /// <summary>
        /// Called from CheckValidTime, and also callable directly to force the notice.
        /// </summary>
        public void OnValidTime()
        {
            if (this.m_CheckTimeNotify != null)
            {
                // A new empty EventArgs is passed each time, so handlers receive no data besides
                // the sender.
                this.m_CheckTimeNotify(this, new EventArgs());
            }
        }

        /// <summary>
        /// Takes a time read from the device. For example, with the check enabled and ValidTime at
        /// 12:00 on some day, a device time of 12:01 that day fires OnValidTime, while exactly
        /// 12:00 does not, because the comparison is strictly less-than.
        /// </summary>
        protected void CheckValidTime(DateTime devTime)
        {
            // When the setting is off, no comparison is made at all. SystemSettingConfig.Single is
            // read on every call, so a change to the setting applies from the next check.
            if (SystemSettingConfig.Single.UseValidTime)
            {
                // DateTime.MinValue is treated as no time reported and never triggers the notice.
                if (devTime != DateTime.MinValue && SystemSettingConfig.Single.ValidTime < devTime)
                {
                    this.OnValidTime();
                }
            }
        }
        #endregion
    }
}
