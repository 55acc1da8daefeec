/*
 * Models one log line for display. LogDefine sorts entries into categories, and LogRecord holds
 * time, category, content and an order value. Each setter raises a change notification, and it
 * also raises one for any computed property that depends on it, so bound views refresh
 * CreateTimeDes and Foreground. CmdLogRecord adds the command number an entry belongs to.
 */
using System;
using Selnetix.Comm;
using System.Windows.Media;

namespace SDKDemo
{
    /// <summary>
    /// 日志显示颜色
    /// </summary>
    public enum LogDefine
    {
        /// <summary>
        /// 一般信息
        /// </summary>
        Normal,
        /// <summary>
        /// 发送
        /// </summary>
        Send,
        /// <summary>
        /// 接收
        /// </summary>
        Received,
        /// <summary>
        /// 操作成功
        /// </summary>
        Success,
        /// <summary>
        /// 错误信息
        /// </summary>
        Error,
        /// <summary>
        /// A notification the service pushes (card swipe, device state)
        /// </summary>
        Notify
    }

    /// <summary>
    /// 日志信息
    /// </summary>
    public class LogRecord : BaseNotifyPropertyChanged
    {
        private int m_Order;
        private LogDefine m_LogDefine;
        private DateTime m_CreateTime;
        private string m_LogContent;

        /// <summary>
        /// Leaves every field at its default; CreateTime stays DateTime.MinValue until it is set.
        /// </summary>
        public LogRecord()
        {
 
        }

        /// <summary>
        /// Assigns through the properties rather than the fields, so change notifications fire. The
        /// time is captured in local time at construction.
        /// </summary>
        public LogRecord(LogDefine define, string logContent)
        {
            CreateTime = DateTime.Now;
            LogDefine = define;
            LogContent = logContent;
        }

        /// <summary>
        /// 排序
        /// </summary>
        public int Order
        {
            get { return m_Order; }
            set { m_Order = value; OnPropertyChanged("Order"); }
        }
        /// <summary>
        /// 颜色
        /// </summary>
        public LogDefine LogDefine
        {
            get { return m_LogDefine; }
            // Foreground is computed from LogDefine, so its notification is raised here as well.
            set { m_LogDefine = value; OnPropertyChanged("LogDefine"); OnPropertyChanged("Foreground"); }
        }

        /// <summary>
        /// 日志生成时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return m_CreateTime; }
            // CreateTimeDes is derived from CreateTime, so it is notified together with it.
            set { m_CreateTime = value; OnPropertyChanged("CreateTime"); OnPropertyChanged("CreateTimeDes"); }
        }

        /// <summary>
        /// 时间描述
        /// </summary>
        public string CreateTimeDes
        {
            // Gives a 24-hour time with milliseconds and no date, e.g. 14:05:09.123.
            get { return CreateTime.ToString("HH:mm:ss.fff"); }
        }

        /// <summary>
        /// 日志内容
        /// </summary>
        public string LogContent
        {
            get { return m_LogContent; }
            set { m_LogContent = value; OnPropertyChanged("LogContent"); }
        }

        /// <summary>
        /// 日志显示颜色
        /// </summary>
        /// <returns>颜色值</returns>
        public Brush Foreground
        {
            get
            {
                // Normal and any value not listed, including Notify, fall through default to
                // black. Send and Received share blue.
                switch (this.LogDefine)
                {
                    case LogDefine.Normal:
                    default:
                        return Brushes.Black;
                    case LogDefine.Success:
                        return Brushes.Green;
                    case LogDefine.Error:
                        return Brushes.Red;
                    case LogDefine.Send:
                    case LogDefine.Received:
                        return Brushes.Blue;
                }
            }
        }
    }

    public class CmdLogRecord : LogRecord
    {
        /// <summary>
        /// Passes category and content to the base constructor, which stamps the time, then stores
        /// the command number.
        /// </summary>
        public CmdLogRecord(LogDefine define, string logContent, int cmd)
            : base(define, logContent)
        {
            this.CMD = cmd;
        }

        public int CMD
        {
            get;
            set;
        }
    }
}
