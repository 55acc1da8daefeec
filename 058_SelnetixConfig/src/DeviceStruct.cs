/*
 * Holds one device's settings as a bindable object. Every property setter raises a change
 * notification each time it is called, even when the new value equals the old one. Clone builds an
 * independent copy, and Check reports whether the required fields are filled in and the numeric
 * fields are within range.
 */
using System;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.Config
{
    /// <summary>
    /// 设备配置结构
    /// </summary>
    public class DeviceStruct : BaseNotifyPropertyChanged, ICloneable
    {
        public DeviceStruct()
        {
        }

        private string m_Model;
        /// <summary>
        /// 设备名称
        /// </summary>
        public string Model
        {
            get { return m_Model; }
            set
            {
                m_Model = value;
                OnPropertyChanged("Model");
            }
        }

        private string m_Remark;
        /// <summary>
        /// 设备备注
        /// </summary>
        public string Remark
        {
            get { return m_Remark; }
            set
            {
                m_Remark = value;
                OnPropertyChanged("Remark");
            }
        }

        private int m_TypeID;
        /// <summary>
        /// 设备类型（类型的ID值，是唯一的）
        /// </summary>
        public int TypeID
        {
            get { return m_TypeID; }
            set
            {
                m_TypeID = value;
                OnPropertyChanged("TypeID");
            }
        }

        private string m_Icon;
        /// <summary>
        /// 图标的key，要与 Dependency 中的配置匹配
        /// </summary>
        public string Icon
        {
            get { return m_Icon; }
            set
            {
                m_Icon = value;
                OnPropertyChanged("Icon");
            }
        }

        private int m_ListenPort;
        /// <summary>
        /// 设备监听端口
        /// </summary>
        public int ListenPort
        {
            get { return m_ListenPort; }
            set
            {
                m_ListenPort = value;
                OnPropertyChanged("ListenPort");
            }
        }

        /// <summary>
        /// Together with Maxmum, this bounds the opening time and must not be negative for Check to
        /// pass.
        /// </summary>
        private int m_Minmum;
        /// <summary>
        /// 打开的最小时间
        /// </summary>
        public int Minmum
        {
            get { return m_Minmum; }
            set
            {
                m_Minmum = value;
                OnPropertyChanged("Minmum");
            }
        }

        private int m_Maxmum;
        /// <summary>
        /// 打开的最大时间
        /// </summary>
        public int Maxmum
        {
            get { return m_Maxmum; }
            set
            {
                m_Maxmum = value;
                OnPropertyChanged("Maxmum");
            }
        }

        /// <summary>
        /// Must be greater than zero for Check to pass. A value of 0 makes Check return false.
        /// </summary>
        private int m_TimeGroup;
        /// <summary>
        /// 加减时间的组（多少秒+1或者多少秒-1）
        /// </summary>
        public int TimeGroup
        {
            get { return m_TimeGroup; }
            set
            {
                m_TimeGroup = value;
                OnPropertyChanged("TimeGroup");
            }
        }

        private bool m_IsUse;
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsUse
        {
            get { return m_IsUse; }
            set
            {
                m_IsUse = value;
                OnPropertyChanged("IsUse");
            }
        }

        /// <summary>
        /// 克隆方法
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The object initialiser goes through each setter, so the copy raises its own
            // notifications before anyone can subscribe. The copy does not share the original's
            // listeners, and its string fields refer to the same immutable strings.
            return new DeviceStruct
            {
                Model = this.Model,
                Remark = this.Remark,
                TypeID = this.TypeID,
                Icon = this.Icon,
                ListenPort = this.ListenPort,
                Minmum = this.Minmum,
                Maxmum = this.Maxmum,
                TimeGroup = this.TimeGroup,
                IsUse = this.IsUse,
            };
        }

        /// <summary>
        /// 检验是否合法
        /// </summary>
        /// <returns></returns>
        public bool Check()
        {
            // Model, Remark and Icon must contain non-whitespace text, and TypeID, ListenPort and
            // TimeGroup must be at least 1. Minmum and Maxmum may be 0. For example, Minmum=0,
            // Maxmum=0, TimeGroup=1 passes, but TimeGroup=0 fails.
            return !string.IsNullOrWhiteSpace(Model)
                && !string.IsNullOrWhiteSpace(Remark)
                && TypeID > 0
                && !string.IsNullOrWhiteSpace(Icon)
                && ListenPort > 0
                && Minmum >= 0
                && Maxmum >= 0
                && TimeGroup > 0;
        }
    }
}
