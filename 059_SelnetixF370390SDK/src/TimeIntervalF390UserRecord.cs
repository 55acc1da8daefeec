/*
 * Models one person's time-interval assignment as a bindable row: a chosen interval group and
 * three chosen time intervals, each picked from choice lists that every instance builds for
 * itself. Rows come from the two Create methods, one making five rows for groups 1 to 5 and the
 * other copying identity and name from a Personnel. ResultCode stores the outcome of an operation
 * on the row and drives the derived ResultDes text and ResultBrush colour. Read and Write handle
 * the row's bytes through BaseParseUtility in the same field order, which must stay in step; the
 * choice lists are not serialized.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System.Windows.Media;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// F370_390用户权限时间段记录
    /// </summary>
    public class TimeIntervalF390UserRecord : BaseNotifyPropertyChanged, IStructSerializable
    {
        #region 字段

        /// <summary>
        /// Starts at -1, not at the enum's zero value; ResultDes gives text only for codes the enum
        /// defines.
        /// </summary>
        private YKTResultCode m_ResultCode = (YKTResultCode)(-1);
        private string m_Name;
        private bool m_IsChecked;
        private ObservableCollection<KeyValuePair<int, string>> m_TimeIntervalGroupList;
        private ObservableCollection<KeyValuePair<int, string>> m_TimeIntervalList;
        private int m_SelectedTimeIntervalGroup;
        private int m_SelectedTimeInterval1;
        private int m_SelectedTimeInterval2;
        private int m_SelectedTimeInterval3;

        #endregion

        #region 构造函数

        /// <summary>
        /// Builds two separate choice lists for this row: 51 time intervals keyed 0 to 50 and 6
        /// groups keyed 0 to 5.
        /// </summary>
        public TimeIntervalF390UserRecord()
        {
            m_TimeIntervalList = new ObservableCollection<KeyValuePair<int, string>>();
            m_TimeIntervalGroupList = new ObservableCollection<KeyValuePair<int, string>>();

            for (int i = 0; i <= 50; i++)
            {
                // Key 0 has its own fixed localized label in both lists; higher keys use a
                // numbered localized format, so key 3 is shown through that format with 3 filled
                // in.
                if (i == 0)
                {
                    m_TimeIntervalList.Add(new KeyValuePair<int, string>(i, string.Format(LanguageManager.GetString(CommKey.Comm_Key3286))));
                }
                else
                {
                    m_TimeIntervalList.Add(new KeyValuePair<int, string>(i, string.Format(LanguageManager.GetString(CommKey.Comm_Key3274), i)));
                }
            }
            for (int i = 0; i <= 5; i++)
            {
                if (i == 0)
                {
                    m_TimeIntervalGroupList.Add(new KeyValuePair<int, string>(i, string.Format(LanguageManager.GetString(CommKey.Comm_Key3286))));
                }
                else
                {
                    m_TimeIntervalGroupList.Add(new KeyValuePair<int, string>(i, string.Format(LanguageManager.GetString(CommKey.Comm_Key3274), i)));
                }
            }
            // Set through the property, so a new row starts on group 1, not on the key-0 entry,
            // and raises a change notice.
            SelectedTimeIntervalGroup = 1;
        }

        #endregion

        #region 属性

        /// <summary>
        /// 用户标识
        /// </summary>
        public int PersonnelID { get; set; }
        /// <summary>
        /// 机器上的人员标识
        /// </summary>
        public int MachinePersonnelID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get{return m_Name;}
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            // Raises PropertyChanged on every set, even when the value is unchanged.
            get { return m_IsChecked; }
            set
            {
                m_IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
        /// <summary>
        /// 组集合
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> TimeIntervalGroupList
        {
            get { return m_TimeIntervalGroupList; }
            set
            {
                m_TimeIntervalGroupList = value;
                OnPropertyChanged("TimeIntervalGroupList");
            }
        }

        /// <summary>
        /// 时间段集合
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> TimeIntervalList
        {
            get { return m_TimeIntervalList; }
            set
            {
                m_TimeIntervalList = value;
                OnPropertyChanged("TimeIntervalList");
            }
        }

        /// <summary>
        /// 选择的时间段组记录
        /// </summary>
        public int SelectedTimeIntervalGroup
        {
            get { return m_SelectedTimeIntervalGroup; }
            set
            {
                m_SelectedTimeIntervalGroup = value;
                OnPropertyChanged("SelectedTimeIntervalGroup");
            }
        }

        /// <summary>
        /// 选择的时间段1记录
        /// </summary>
        public int SelectedTimeInterval1
        {
            get { return m_SelectedTimeInterval1; }
            set
            {
                m_SelectedTimeInterval1 = value;
                OnPropertyChanged("SelectedTimeInterval1");
            }
        }

        /// <summary>
        /// 选择的时间段2记录
        /// </summary>
        public int SelectedTimeInterval2
        {
            get { return m_SelectedTimeInterval2; }
            set
            {
                m_SelectedTimeInterval2 = value;
                OnPropertyChanged("SelectedTimeInterval2");
            }
        }

        /// <summary>
        /// 选择的时间段3记录
        /// </summary>
        public int SelectedTimeInterval3
        {
            get { return m_SelectedTimeInterval3; }
            set
            {
                m_SelectedTimeInterval3 = value;
                OnPropertyChanged("SelectedTimeInterval3");
            }
        }

        /// <summary>
        /// 结果状态
        /// </summary>
        public YKTResultCode ResultCode
        {
            // ResultDes and ResultBrush are derived from this value, so their change notices are
            // raised here as well.
            get { return m_ResultCode; }
            set
            {
                m_ResultCode = value;
                OnPropertyChanged("ResultCode");
                OnPropertyChanged("ResultDes");
                OnPropertyChanged("ResultBrush");
            }
        }
        #endregion

        #region 方法


        /// <summary>
        /// Makes five rows whose selected groups are 1 to 5 in order; PersonnelID,
        /// MachinePersonnelID and Name stay at their defaults.
        /// </summary>
        public static ObservableCollection<TimeIntervalF390UserRecord> Create()
        {
            ObservableCollection<TimeIntervalF390UserRecord> list = new ObservableCollection<TimeIntervalF390UserRecord>();
            for (int i = 1; i <= 5; i++)
            {
                TimeIntervalF390UserRecord record = new TimeIntervalF390UserRecord();
                record.SelectedTimeIntervalGroup = i;
                list.Add(record);
            }
            return list;
        }

        /// <summary>
        /// With a null personnel the row is returned without identity or name, still on group 1
        /// with intervals at 0.
        /// </summary>
        public static TimeIntervalF390UserRecord Create(Personnel personnel)
        {
            TimeIntervalF390UserRecord record = new TimeIntervalF390UserRecord();
            if (personnel != null)
            {
                // The personnel's ID and MachineID become this row's PersonnelID and
                // MachinePersonnelID.
                record.PersonnelID = personnel.ID;
                record.MachinePersonnelID = personnel.MachineID;
                record.Name = personnel.Name;
            }
            return record;
        }



        /// <summary>
        /// 获取结果消息
        /// </summary>
        public string ResultDes
        {
            get
            {
                // A code the enum does not define gives an empty string.
                if (System.Enum.IsDefined(typeof(YKTResultCode), (int)ResultCode))
                {
                    // A code that passes IsOK shows its own localized text alone.
                    if (YKTResultCodeHelper.IsOK(ResultCode))
                    {
                        return LanguageManager.GetString(ResultCode);
                    }
                    else
                    {
                        // Any other code has its localized text placed into a localized message
                        // format; the outer string.Format is given no arguments.
                        return string.Format(string.Format(LanguageManager.GetString(CommKey.Comm_Key3273), LanguageManager.GetString(ResultCode)));
                    }
                }
                return string.Empty;
            }
        }

        public SolidColorBrush ResultBrush
        {
            get
            {
                // Only codes that pass IsOK are lime; every other code is red.
                if (YKTResultCodeHelper.IsOK(ResultCode))
                {
                    return Brushes.Lime;
                }
                else
                {
                    return Brushes.Red;
                }
            }
        }

        #endregion

        #region IStructSerializable 成员

        /// <summary>
        /// 读取字节转换成F370_390用户权限时间段记录（C#结构转换成对象）
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Reads in the same order Write uses, moving offSet forward after each field so the
            // caller's offset ends after this record.
            this.PersonnelID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.MachinePersonnelID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            // Name is the one variable-length field, so every field after it is read at an offset
            // that depends on how long it is.
            this.Name = BaseParseUtility.ReadString(buffer, ref offSet);
            this.IsChecked = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            // Set through the property, so the group value read here replaces the constructor's
            // default of 1.
            this.SelectedTimeIntervalGroup = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.SelectedTimeInterval1 = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.SelectedTimeInterval2 = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.SelectedTimeInterval3 = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.ResultCode = (YKTResultCode)BaseParseUtility.ReadInt32(buffer, ref offSet);
        }

        /// <summary>
        /// 将F370_390用户权限时间段记录转换成字节（C#结构）
        /// </summary>
        public byte[] Write()
        {
            // Order written: the two ids, Name, IsChecked, the group, the three intervals, then
            // ResultCode; changing it breaks Read on existing data.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            BaseParseUtility.WriteObject(ms, this.PersonnelID);
            BaseParseUtility.WriteObject(ms, this.MachinePersonnelID);
            BaseParseUtility.WriteObject(ms, this.Name);
            BaseParseUtility.WriteObject(ms, this.IsChecked);
            BaseParseUtility.WriteObject(ms, this.SelectedTimeIntervalGroup);
            BaseParseUtility.WriteObject(ms, this.SelectedTimeInterval1);
            BaseParseUtility.WriteObject(ms, this.SelectedTimeInterval2);
            BaseParseUtility.WriteObject(ms, this.SelectedTimeInterval3);
            // The enum type is given as the type argument of WriteObject, so the code goes through
            // the generic overload.
            BaseParseUtility.WriteObject<YKTResultCode>(ms, this.ResultCode);
            return ms.ToArray();
        }
        #endregion
    }
}
