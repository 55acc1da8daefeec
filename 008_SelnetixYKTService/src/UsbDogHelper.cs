/*
 * Lazily created singleton that checks a USB dongle on a System.Timers.Timer and reports through
 * the two callbacks given to StartCheckUsbDog. The check runs only while the database type is
 * SqlServer. Every failure calls errorAction, and once no check has passed for an hour or more,
 * exitAction is also called. Elapsed runs on a thread-pool thread, so both callbacks run off the
 * UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Timers;
using System.Windows.Threading;
using USBDogTool;
using Selnetix.YKT.DBManager;
using Selnetix.DataBase;
using Selnetix.YKT.Handler;

namespace Selnetix.YKT.Service
{
    public class UsbDogHelper
    {
        /// <summary>
        /// LastDateTime starts at creation, so if no check ever passes, the one-hour limit counts
        /// from the first access to Single.
        /// </summary>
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
        private static UsbDogHelper m_Single = null;
        private Timer gcTime = null;
        private Timer exitTime = null;
        /// <summary>
        /// 上次检测通过的时间
        /// </summary>
        public DateTime LastDateTime { get; private set; }
        /// <summary>
        /// 开启检测
        /// </summary>
        /// <param name="errorAction">无法通过后触发此事件</param>
        /// <param name="exitAction">最大无响应时间到达后触发，一般在exit里面进行</param>
        public void StartCheckUsbDog(Action errorAction, Action exitAction)
        {
            // Only the first call starts a timer; later calls are ignored and the first call's
            // actions stay in use.
            if (gcTime == null)
            {
                gcTime = new Timer();
                gcTime.Interval = 30000;
                gcTime.Elapsed += (o, e) =>
                    {
                        // The interval switches on the first tick whatever the outcome. With a
                        // failing dongle, errorAction runs at 30 s; the next tick comes two hours
                        // later, when more than an hour has passed, so exitAction runs too.
                        if (gcTime.Interval != 7200000)
                        {
                            gcTime.Interval = 7200000;//检测通过之后，调整为2个小时检测一次
                        }
                        // With any other database type nothing is checked and LastDateTime is not
                        // refreshed.
                        if (DBHandler.Single.CurrentDBType == DataBaseType.SqlServer)
                        {

                            bool ok = USBDog.CheckUsbDog();
                            if (ok == false)
                            {
                                errorAction.Invoke();
                                if ((DateTime.Now - LastDateTime).TotalHours >= 1)
                                {
                                    exitAction.Invoke();//连续检测失败之后X个小时,退出
                                }
                            }
                            else
                            {
                                LastDateTime = DateTime.Now;
                            }
                        }
                    };
                gcTime.Start();
            }
        }
    }
}
