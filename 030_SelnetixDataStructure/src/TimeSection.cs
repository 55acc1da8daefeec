/*
 * Defines attendance shift data that is bound to a UI and uses WPF brushes. ClassesTimeInterval is
 * one time segment of a shift: on-duty and off-duty windows, each with a begin, exact and end
 * time, plus check mode, overtime flag, cross-day flags and remark, and its setters raise change
 * notices for the value and any display text derived from it. AttendanceClasses is a shift with a
 * bound rule ID, name, tag and holiday colours and a list of those segments. Both serialize field
 * by field, each Read must consume exactly what its Write produces, and trailing fields of a
 * segment are read only when bytes remain.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Language;

using System.Windows.Media;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 班次状态
    /// </summary>
    [Serializable]
    public class ClassesTimeInterval : BaseNotifyPropertyChanged, IStructSerializable
    {
        /// <summary>
        /// Backing fields for the bindable properties; each setter stores the value before raising
        /// PropertyChanged.
        /// </summary>
        private AttendanceBrushCardMode m_Mode;
        private int m_IsWorkOvertime;
        /// <summary>
        /// Option lists for drop-downs, filled in the constructor.
        /// </summary>
        private ObservableCollection<KeyValuePair<AttendanceBrushCardMode, string>> m_BrushCardMode;
        private ObservableCollection<KeyValuePair<int, string>> m_CheckList;
        private bool m_OnDutyInterDay;
        private bool m_OffDutyInterDay;
        private string m_Remark;

        /// <summary>
        /// All six times start at midnight of the day the object is created; the Des properties
        /// show only the time of day.
        /// </summary>
        private DateTime m_BeginOnDutyTime = DateTime.Now.Date;
        private DateTime m_OnDutyTime = DateTime.Now.Date;
        private DateTime m_EndOnDutyTime = DateTime.Now.Date;

        private DateTime m_BeginOffDutyTime = DateTime.Now.Date;
        private DateTime m_OffDutyTime = DateTime.Now.Date;
        private DateTime m_EndOffDutyTime = DateTime.Now.Date;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ClassesTimeInterval()
        {
            // One entry per AttendanceBrushCardMode value, each paired with its localized name.
            BrushCardMode = new ObservableCollection<KeyValuePair<AttendanceBrushCardMode, string>>();

            // The yes/no list pairs 0 with No and 1 with Yes, matching the integer IsWorkOvertime.
            CheckList = new ObservableCollection<KeyValuePair<int, string>>();
            CheckList.Add(new KeyValuePair<int, string>(0, LanguageManager.GetString(CommKey.Comm_No)));
            CheckList.Add(new KeyValuePair<int, string>(1, LanguageManager.GetString(CommKey.Comm_Yes)));

            foreach (AttendanceBrushCardMode value in Enum.GetValues(typeof(AttendanceBrushCardMode)))
            {
                BrushCardMode.Add(new KeyValuePair<AttendanceBrushCardMode, string>(value, LanguageManager.GetString(value)));
            }
        }

        /// <summary>
        /// 上班起始时间
        /// </summary>
        public DateTime BeginOnDutyTime
        {
            get
            {
                return m_BeginOnDutyTime;
            }
            set
            {
                m_BeginOnDutyTime = value;
                // The Des name is raised too because that text is computed from this value and has
                // no setter of its own.
                OnPropertyChanged("BeginOnDutyTime");
                OnPropertyChanged("BeginOnDutyTimeDes");
            }
        }
        /// <summary>
        /// 上班起始时间描述
        /// </summary>
        public string BeginOnDutyTimeDes
        {
            get
            {
                // Formats as 24-hour hours and minutes; e.g. 17:05 on any date shows "17:05", so
                // the date part is not shown.
                return this.BeginOnDutyTime.ToString("HH:mm");
            }
        }

        /// <summary>
        /// 上班时间
        /// </summary>
        public DateTime OnDutyTime
        {
            get
            {
                return m_OnDutyTime;
            }
            set
            {
                m_OnDutyTime = value;
                OnPropertyChanged("OnDutyTime");
                OnPropertyChanged("OnDutyTimeDes");
            }
        }
        /// <summary>
        /// 上班时间描述
        /// </summary>
        public string OnDutyTimeDes
        {
            get
            {
                return this.OnDutyTime.ToString("HH:mm");
            }
        }

        /// <summary>
        /// 上班结束时间
        /// </summary>
        public DateTime EndOnDutyTime
        {
            get
            {
                return m_EndOnDutyTime;
            }
            set
            {
                m_EndOnDutyTime = value;
                OnPropertyChanged("EndOnDutyTime");
                OnPropertyChanged("EndOnDutyTimeDes");
            }
        }
        /// <summary>
        /// 上班结束时间描述
        /// </summary>
        public string EndOnDutyTimeDes
        {
            get
            {
                return this.EndOnDutyTime.ToString("HH:mm");
            }
        }

        /// <summary>
        /// 下班起始时间
        /// </summary>
        public DateTime BeginOffDutyTime
        {
            get
            {
                return m_BeginOffDutyTime;
            }
            set
            {
                m_BeginOffDutyTime = value;
                OnPropertyChanged("BeginOffDutyTime");
                OnPropertyChanged("BeginOffDutyTimeDes");
            }
        }
        /// <summary>
        /// 下班起始时间描述
        /// </summary>
        public string BeginOffDutyTimeDes
        {
            get
            {
                return this.BeginOffDutyTime.ToString("HH:mm");
            }
        }

        /// <summary>
        /// 下班时间
        /// </summary>
        public DateTime OffDutyTime
        {
            get
            {
                return m_OffDutyTime;
            }
            set
            {
                m_OffDutyTime = value;
                OnPropertyChanged("OffDutyTime");
                OnPropertyChanged("OffDutyTimeDes");
            }
        }
        /// <summary>
        /// 下班时间描述
        /// </summary>
        public string OffDutyTimeDes
        {
            get
            {
                return this.OffDutyTime.ToString("HH:mm");
            }
        }

        /// <summary>
        /// 下班结束时间
        /// </summary>
        public DateTime EndOffDutyTime
        {
            get
            {
                return m_EndOffDutyTime;
            }
            set
            {
                m_EndOffDutyTime = value;
                OnPropertyChanged("EndOffDutyTime");
                OnPropertyChanged("EndOffDutyTimeDes");
            }
        }
        /// <summary>
        /// 下班结束时间描述
        /// </summary>
        public string EndOffDutyTimeDes
        {
            get
            {
                return this.EndOffDutyTime.ToString("HH:mm");
            }
        }

        /// <summary>
        /// 考勤模式
        /// </summary>
        public AttendanceBrushCardMode Mode
        {
            get
            {
                return m_Mode;
            }
            set
            {
                m_Mode = value;
                OnPropertyChanged("Mode");
                // ModeDes is computed from Mode, so both names are raised together.
                OnPropertyChanged("ModeDes");
            }
        }
        /// <summary>
        /// 考勤模式描述
        /// </summary>
        public string ModeDes
        {
            get
            {
                // Computed from Mode on every read.
                return LanguageManager.GetString(Mode);
            }
        }

        /// <summary>
        /// 是否计算加班
        /// </summary>
        public int IsWorkOvertime
        {
            get
            {
                return m_IsWorkOvertime;
            }
            set
            {
                m_IsWorkOvertime = value;
                OnPropertyChanged("IsWorkOvertime");
                // WorkOvertimeDes is computed from this value, so it is notified together with it.
                OnPropertyChanged("WorkOvertimeDes");
            }
        }
        /// <summary>
        /// 是否计算加班
        /// </summary>
        public string WorkOvertimeDes
        {
            get
            {
                // 0 shows No; any other value, not just 1, shows Yes.
                return IsWorkOvertime == 0 ? LanguageManager.GetString(CommKey.Comm_No) : LanguageManager.GetString(CommKey.Comm_Yes);
            }
        }

        /// <summary>
        /// 打卡模式下拉列表
        /// </summary>
        public ObservableCollection<KeyValuePair<AttendanceBrushCardMode, string>> BrushCardMode
        {
            get
            {
                return m_BrushCardMode;
            }
            set
            {
                m_BrushCardMode = value;
                OnPropertyChanged("BrushCardMode");
            }
        }

        /// <summary>
        /// 下拉列表
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> CheckList
        {
            get
            {
                return m_CheckList;
            }
            set
            {
                m_CheckList = value;
                OnPropertyChanged("CheckList");
            }
        }

        /// <summary>
        /// 上班是否跨天
        /// </summary>
        public bool OnDutyInterDay
        {
            get
            {
                return m_OnDutyInterDay;
            }
            set
            {
                m_OnDutyInterDay = value;
                // There is no Des property for this flag, so only this name is raised.
                OnPropertyChanged("OnDutyInterDay");
            }
        }

        /// <summary>
        /// 下班是否跨天
        /// </summary>
        public bool OffDutyInterDay
        {
            get
            {
                return m_OffDutyInterDay;
            }
            set
            {
                m_OffDutyInterDay = value;
                OnPropertyChanged("OffDutyInterDay");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return m_Remark;
            }
            set
            {
                m_Remark = value;
                OnPropertyChanged("Remark");
            }
        }

        /// <summary>
        /// 将信息整理到同一个流中
        /// </summary>
        /// <returns>数据流</returns>
        public byte[] Write()
        {
            // The order is six times, mode, overtime flag, two cross-day flags, then remark; Read
            // depends on it.
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, BeginOnDutyTime);
            BaseParseUtility.WriteObject(stream, OnDutyTime);
            BaseParseUtility.WriteObject(stream, EndOnDutyTime);

            BaseParseUtility.WriteObject(stream, BeginOffDutyTime);
            BaseParseUtility.WriteObject(stream, OffDutyTime);
            BaseParseUtility.WriteObject(stream, EndOffDutyTime);

            // Written through WriteObject, while Read takes it back as a 32-bit integer.
            BaseParseUtility.WriteObject(stream, Mode);
            BaseParseUtility.WriteObject(stream, IsWorkOvertime);

            BaseParseUtility.WriteObject(stream, OnDutyInterDay);
            BaseParseUtility.WriteObject(stream, OffDutyInterDay);
            BaseParseUtility.WriteObject(stream, Remark);

            return stream.ToArray();
        }

        /// <summary>
        /// 将流中信息提取出来，为相关属性赋值
        /// </summary>
        /// <param name="buffer">缓冲字节流</param>
        /// <param name="offSet">偏移量</param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Assigning through the properties raises change notices for each field as it is read.
            BeginOnDutyTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            OnDutyTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            EndOnDutyTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);

            BeginOffDutyTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            OffDutyTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            EndOffDutyTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);

            // The mode comes back as a raw integer cast to the enum, with no range check.
            Mode = (AttendanceBrushCardMode)BaseParseUtility.ReadInt32(buffer, ref offSet);
            IsWorkOvertime = BaseParseUtility.ReadInt32(buffer, ref offSet);

            // The cross-day flags are optional trailing data: a buffer that ends after the
            // overtime flag leaves them at their current values.
            if (buffer.Length > offSet)
            {
                OnDutyInterDay = BaseParseUtility.ReadBoolean(buffer, ref offSet);
                OffDutyInterDay = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            }

            // The remark is likewise read only when bytes remain after the flags.
            if (buffer.Length > offSet)
            {
                Remark = BaseParseUtility.ReadString(buffer, ref offSet);
            }
        }
    }

    /// <summary>
    /// 班次实体
    /// </summary>
    [Serializable]
    public class AttendanceClasses : BaseObject, IStructSerializable
    {
        /// <summary>
        /// Backing fields for the two notifying properties; the other properties are plain
        /// auto-properties that raise no change notices.
        /// </summary>
        private string m_RuleName;
        private ObservableCollection<ClassesTimeInterval> m_TimeList;

        /// <summary>
        /// 构造函数
        /// </summary>
        public AttendanceClasses()
        {
            // Starts with an empty list so serialization and binding have a collection from the
            // start.
            TimeList = new ObservableCollection<ClassesTimeInterval>();
        }

        /// <summary>
        /// 对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.AttendanceClasses; }
        }

        /// <summary>
        /// 绑定的班制的ID
        /// </summary>
        public int BindRuleID { get; set; }

        /// <summary>
        /// 班次名
        /// </summary>
        public string RuleName
        {
            get
            {
                return m_RuleName;
            }
            set
            {
                m_RuleName = value;
                OnPropertyChanged("RuleName");
            }
        }

        /// <summary>
        /// 班次Tag背景色
        /// </summary>
        public byte ColorR { get; set; }
        /// <summary>
        /// 班次Tag背景色
        /// </summary>
        public byte ColorG { get; set; }
        /// <summary>
        /// 班次Tag背景色
        /// </summary>
        public byte ColorB { get; set; }

        /// <summary>
        /// 节假日背景色
        /// </summary>
        public byte HolidayColorR { get; set; }
        /// <summary>
        /// 节假日背景色
        /// </summary>
        public byte HolidayColorG { get; set; }
        /// <summary>
        /// 节假日背景色
        /// </summary>
        public byte HolidayColorB { get; set; }
        /// <summary>
        /// 班次Tag背景色
        /// </summary>
        public SolidColorBrush TagBrush
        {
            get
            {
                // A new brush is built from the three bytes on every read; e.g. 255, 0, 0 gives a
                // pure red brush. No notice is raised when the colour bytes change.
                return new SolidColorBrush(System.Windows.Media.Color.FromRgb(ColorR, ColorG, ColorB));
            }
        }
        /// <summary>
        /// 节假日背景色
        /// </summary>
        public SolidColorBrush HolidayBrush
        {
            get
            {
                // Built the same way as TagBrush, from the holiday colour bytes.
                return new SolidColorBrush(System.Windows.Media.Color.FromRgb(HolidayColorR, HolidayColorG, HolidayColorB));
            }
        }

        /// <summary>
        /// 时段对象列表
        /// </summary>
        public ObservableCollection<ClassesTimeInterval> TimeList
        {
            get
            {
                return m_TimeList;
            }
            set
            {
                m_TimeList = value;
                // Raised only when the whole collection is replaced; adding or removing items is
                // signalled by the collection itself.
                OnPropertyChanged("TimeList");
            }
        }

        /// <summary>
        /// 将各个成员变量的属性值写入流中
        /// </summary>
        /// <param name="stream"></param>
        protected override void WriteRestData(Stream stream)
        {
            // After the base data the order is rule ID, name, tag colour bytes, holiday colour
            // bytes, then the interval list; ReadRestData mirrors it.
            BaseParseUtility.WriteObject(stream, BindRuleID);
            BaseParseUtility.WriteObject(stream, RuleName);
            BaseParseUtility.WriteObject(stream, ColorR);
            BaseParseUtility.WriteObject(stream, ColorG);
            BaseParseUtility.WriteObject(stream, ColorB);
            BaseParseUtility.WriteObject(stream, HolidayColorR);
            BaseParseUtility.WriteObject(stream, HolidayColorG);
            BaseParseUtility.WriteObject(stream, HolidayColorB);
            // The observable collection is copied into a List to match the list type
            // WriteClassList is given.
            BaseParseUtility.WriteClassList<List<ClassesTimeInterval>, ClassesTimeInterval>(stream, TimeList.ToList());
        }

        /// <summary>
        /// 从流中读取属性值到各个成员变量
        /// </summary>
        /// <param name="fullData">存储数据的对象</param>
        /// <param name="offSet">位置</param>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            BindRuleID = BaseParseUtility.ReadInt32(fullData, ref offSet);
            RuleName = BaseParseUtility.ReadString(fullData, ref offSet);
            ColorR = BaseParseUtility.ReadByte(fullData, ref offSet);
            ColorG = BaseParseUtility.ReadByte(fullData, ref offSet);
            ColorB = BaseParseUtility.ReadByte(fullData, ref offSet);
            HolidayColorR = BaseParseUtility.ReadByte(fullData, ref offSet);
            HolidayColorG = BaseParseUtility.ReadByte(fullData, ref offSet);
            HolidayColorB = BaseParseUtility.ReadByte(fullData, ref offSet);
            // The intervals come back as one class list, in the order they were written.
            List<ClassesTimeInterval> list = BaseParseUtility.ReadClassList<List<ClassesTimeInterval>, ClassesTimeInterval>(fullData, ref offSet);
            // A new collection replaces the old one, so anything holding the old instance must
            // pick up the new one through the TimeList change notice.
            TimeList = new ObservableCollection<ClassesTimeInterval>(list);
        }
    }
}
