/*
 * Defines the common shape of a network camera handler: the camera record it was built for, its
 * login state, three connection events and a repeating heartbeat. Subclasses implement Connect,
 * DisConnect and Capture and override OnKeepAlive. StartKeepAliveTime and StopKeepAliveTime drive
 * a System.Timers.Timer whose Elapsed event calls OnKeepAlive on a thread-pool thread. The base
 * OnKeepAlive does nothing, so a subclass that starts the timer without overriding it gets only
 * empty ticks.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.Timers;

namespace Selnetix.YKT.Devices
{
   /// <summary>
   /// Base for one network camera connection. Subclasses log in through a vendor SDK and keep
   /// LoginID valid while connected. A repeating timer then calls OnKeepAlive to check the
   /// link.
   /// </summary>
   public abstract class BaseIPCameraHandler
   {
       #region 属性 参数
       private Timer m_keepAliveTime = null;

       public Video CurrentVideo
       {
           get;
           protected set;
       }

       public VideoStateInfo StateInfo { get; set; }

        public int LoginID { get; set; }

        public virtual VideoBrand Brand
        {
            get { return default(VideoBrand); }
        }

        public bool IsInit { get; protected set; }

        protected virtual int TimeOutMillSec { get { return 5000; } }
        /// <summary>
        /// Used directly as Timer.Interval, which is in milliseconds, so the default heartbeat
        /// period is 3000 ms.
        /// </summary>
        protected virtual int KeepAliveSec { get { return 3 * 1000; } }

        /// <summary>
        /// Subclasses derive this from LoginID, each with its own rule for which IDs count as
        /// logged in.
        /// </summary>
        public abstract bool IsConnect { get; }

        public abstract DeviceState State { get; }

        #endregion

        #region 构造函数
        /// <summary>
        /// Only stops the heartbeat; it does not log out of the camera.
        /// </summary>
        internal virtual void Dispose()
        {
            StopKeepAliveTime();
        }

        public BaseIPCameraHandler(Video device)
        {
            CurrentVideo = device;
        }


        #endregion

        #region 方法
        protected virtual void OnKeepAlive()
        {

        }

        protected void StartKeepAliveTime()
        {
            // StopKeepAliveTime sets the field to null, so the null check below always passes and
            // every start builds a new Timer with exactly one Elapsed handler.
            StopKeepAliveTime();
            if (m_keepAliveTime == null)
            {
                m_keepAliveTime = new Timer();
                m_keepAliveTime.Elapsed += m_KeepAlive_Elapsed;
            }
            // KeepAliveSec is read on each start, so an override takes effect from the next
            // restart.
            m_keepAliveTime.Interval = KeepAliveSec;
            m_keepAliveTime.Start();
        }

        protected void StopKeepAliveTime()
        {
            if (m_keepAliveTime != null)
            {
                m_keepAliveTime.Stop();
                m_keepAliveTime.Elapsed -= m_KeepAlive_Elapsed;
                m_keepAliveTime = null;
            }
        }

        private void m_KeepAlive_Elapsed(object sender, ElapsedEventArgs e)
        {
            OnKeepAlive();
        }
        #endregion

        #region 事件

        /// <summary>
        /// The DH and HIK handlers raise VideoState and VideoDisConnect from OnKeepAlive, so those
        /// event handlers run on a timer thread-pool thread, not on the thread that called Connect.
        /// </summary>
        public event VideoStatetHandler VideoConnect;

        public event VideoStatetHandler VideoDisConnect;

        public event VideoStatetHandler VideoState;

        /// <summary>
        /// The event is raised only when it has a subscriber, because invoking a null delegate
        /// would throw.
        /// </summary>
        public void OnVideoConnect(VideoEventArgs e)
        {
            if (VideoConnect != null)
            {
                VideoConnect(e);
            }
        }

        public void OnVideoDisConnect(VideoEventArgs e)
        {
            if (VideoDisConnect != null)
            {
                VideoDisConnect(e);
            }
        }

        public void OnVideoState(VideoEventArgs e)
        {
            if (VideoState != null)
            {
                VideoState(e);
            }
        }

        public abstract void Connect(Action<bool> resultAction = null);

        public abstract void DisConnect(Action<bool> resultAction = null);

        public abstract void Capture(IdentityGUID devGuid, IdentityGUID doorGuid,int doorNum, DateTime dTime,Action<bool,string,string> resultAction);
        #endregion
   }
}
