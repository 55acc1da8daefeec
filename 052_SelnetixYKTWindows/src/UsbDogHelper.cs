/*
 * Checks a USB key every two hours from the first StartCheckUsbDog call. On a failed check it
 * calls the error delegate, and once the last passing check, or the singleton's creation, is at
 * least three days old it also calls the exit delegate. Both delegates run on a timer thread-pool
 * thread.
 */
using Selnetix.Comm;
using System;
using System.Timers;
using USBDogTool;

namespace Selnetix.YKT.Windows
{
    public class UsbDogHelper
    {
        private static UsbDogHelper m_Single;

        private Timer gcTime;

        private Timer exitTime;

        public static UsbDogHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new UsbDogHelper();
                    m_Single.LastDateTime = DateTime.Now;
                }
                return m_Single;
            }
        }

        public DateTime LastDateTime
        {
            get;
            private set;
        }

        /// <summary>
        /// 启动检查USB回调
        /// </summary>
        /// <param name="errorAction">校验失败时执行的委托</param>
        /// <param name="exitAction">连续3天校验失败后执行的委托</param>
        public void StartCheckUsbDog(Action errorAction, Action exitAction)
        {
            // The timer is created only once, so later calls keep the first pair of delegates and
            // ignore the new ones.
            if (gcTime == null)
            {
                gcTime = new Timer();
                // 2 * 60 * 60 * 1000 = 7,200,000 ms, two hours. With checks failing from a pass 72
                // hours earlier, every failed tick from then on calls both delegates until a check
                // passes and resets LastDateTime.
                gcTime.Interval = 2 * 60 * 60 * 1000;
                gcTime.Elapsed += (o, e) =>
                {
                    //检验Usb Key中的信息
                    bool value = USBDog.CheckUsbDog();
                    if (!value)
                    {
                        errorAction();

                        //超过3天未通过校验
                        if ((DateTime.Now - LastDateTime).TotalDays >= 3)
                        {
                            exitAction();
                        }
                    }
                    else
                    {
                        LastDateTime = DateTime.Now; ;
                    }
                };
                gcTime.Start();
            }
        }
    }
}
