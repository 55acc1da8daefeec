/*
 * Holds one log entry (its kind, creation time and text) for WPF display, along with a time string
 * and a colour brush computed from those fields. Each setter passes its own property name to
 * OnPropertyChanged, plus the names of any computed properties that depend on it. The two-argument
 * constructor stamps the local current time, while the parameterless one leaves every field at its
 * default.
 */
using System;
using System.Windows.Media;
using Selnetix.Comm;

namespace F395Tool {
    /// <summary>
    /// 日志记录
    /// </summary>
    public class LogRecord : BaseNotifyPropertyChanged {
        /// <summary>
        /// Neither constructor sets this, so it stays 0 until it is assigned from outside.
        /// </summary>
        private int m_Order;
        private LogDefine m_LogDefine;
        private DateTime m_CreateTime;
        private string m_LogContent;

        /// <summary>
        /// 保留初始化函数是为了给WPF数据绑定使用
        /// </summary>
        public LogRecord() {
        }

        public LogRecord(LogDefine define, string logContent) {
            // The time is taken at construction, not when the record is displayed.
            this.CreateTime = DateTime.Now;
            this.LogDefine = define;
            this.LogContent = logContent;
        }

        /// <summary>
        /// 用于WPF显示
        /// </summary>
        public int Order {
            get { return m_Order; }
            set {
                m_Order = value;
                this.OnPropertyChanged("Order");
            }
        }

        public LogDefine LogDefine {
            get { return m_LogDefine; }
            set {
                m_LogDefine = value;
                this.OnPropertyChanged("LogDefine");
                // Foreground has no field of its own and is derived from LogDefine, so its name is
                // announced here as well.
                this.OnPropertyChanged("Foreground");
            }
        }

        public DateTime CreateTime {
            get { return m_CreateTime; }
            set {
                m_CreateTime = value;
                this.OnPropertyChanged("CreateTime");
                // CreateTimeDes is formatted from this value, so it is announced alongside it.
                this.OnPropertyChanged("CreateTimeDes");
            }
        }

        public String CreateTimeDes {
            // This is a 24-hour time with milliseconds, such as 14:05:09.042, and the date is
            // dropped.
            get { return CreateTime.ToString("HH:mm:ss.fff"); }
        }

        public string LogContent {
            get { return m_LogContent; }
            set {
                m_LogContent = value;
                this.OnPropertyChanged("LogContent");
            }
        }

        public Brush Foreground {
            get {
                // Received and Send share blue, and any other value falls to black.
                switch (this.LogDefine) {
                    case LogDefine.Error:
                        return Brushes.Red;
                    case LogDefine.Success:
                        return Brushes.Green;
                    case LogDefine.Received:
                    case LogDefine.Send:
                        return Brushes.Blue;
                    default:
                        return Brushes.Black;
                }
            }
        }
    }
}
