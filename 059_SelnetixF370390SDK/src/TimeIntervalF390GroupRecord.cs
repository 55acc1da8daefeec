/*
 * Models one time-interval group as a bindable row whose three selections each pick a time
 * interval, with a result code whose text and colour follow from it. Each instance builds its own
 * list of interval choices, and Create produces the fixed set of groups numbered 1 to 5. Read and
 * Write turn the row into bytes and back by calling BaseParseUtility in the same field order, so
 * the two methods must change together. The choice list is not serialized; the constructor
 * rebuilds it.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Selnetix.Comm;
using System.Windows.Media;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// F370-390时间段组记录
    /// </summary>
    public class TimeIntervalF390GroupRecord : BaseNotifyPropertyChanged, IStructSerializable
    {
        #region 字段

        /// <summary>
        /// Starts at -1, not at the enum's zero value; ResultDes gives text only for values the
        /// enum defines, and ResultBrush colours by what YKTResultCodeHelper.IsOK says.
        /// </summary>
        private YKTResultCode m_ResultCode = (YKTResultCode)(-1);
        private bool m_IsChecked;
        private ObservableCollection<KeyValuePair<int, string>> m_TimeIntervalList;
        private int m_SelectedTimeInterval1;
        private int m_SelectedTimeInterval2;
        private int m_SelectedTimeInterval3;
        #endregion

        #region 构造函数

        /// <summary>
        /// Each instance gets its own 51-entry choice list with keys 0 to 50, so two rows never
        /// share one collection.
        /// </summary>
        public TimeIntervalF390GroupRecord()
        {
            m_TimeIntervalList = new ObservableCollection<KeyValuePair<int, string>>();
            for (int i = 0; i <= 50; i++)
            {
                // Key 0 gets its own fixed localized label; keys 1 to 50 use a second localized
                // format with the number filled in, so key 7 is shown through that format with 7
                // as its argument.
                if (i == 0)
                {
                    m_TimeIntervalList.Add(new KeyValuePair<int, string>(i, string.Format(LanguageManager.GetString(CommKey.Comm_Key3286))));
                }
                else
                {
                    m_TimeIntervalList.Add(new KeyValuePair<int, string>(i, string.Format(LanguageManager.GetString(CommKey.Comm_Key3274), i)));
                }
            }
        }
        #endregion

        #region 属性

        /// <summary>
        /// 组索引
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            // Raises PropertyChanged on every set, even when the value does not change.
            get { return m_IsChecked; }
            set
            {
                m_IsChecked = value;
                OnPropertyChanged("IsChecked");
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
        /// ResultDes and ResultBrush are computed from this code and have no setters, so the setter
        /// also raises their change notices to make bound views read them again.
        /// </summary>
        public YKTResultCode ResultCode
        {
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
        /// Builds five fresh rows with Index 1 to 5; their selections all start at 0 and their
        /// result code at -1.
        /// </summary>
        public static ObservableCollection<TimeIntervalF390GroupRecord> Create()
        {
            ObservableCollection<TimeIntervalF390GroupRecord> list = new ObservableCollection<TimeIntervalF390GroupRecord>();
            for (int i = 1; i <= 5; i++)
            {
                TimeIntervalF390GroupRecord value = new TimeIntervalF390GroupRecord();
                value.Index = i;
                list.Add(value);
            }
            return list;
        }


        /// <summary>
        /// 获取结果消息
        /// </summary>
        public string ResultDes
        {
            get
            {
                // A code the enum does not define gives an empty string, so no message is shown.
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
                // Only codes that pass IsOK are shown in lime; every other code shows red.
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
        /// 读取字节转换成权限时间段记录（C#结构转换成对象）
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Fields are read in the order Write puts them in, and each call moves offSet past
            // what it read, so the caller's offset ends after this record; the setters raise
            // change notices as the values are loaded.
            this.Index = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.IsChecked = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            this.SelectedTimeInterval1 = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.SelectedTimeInterval2 = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.SelectedTimeInterval3 = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.ResultCode = (YKTResultCode)BaseParseUtility.ReadInt32(buffer, ref offSet);
        }

        /// <summary>
        /// 将权限时间段记录转换成字节（C#结构）
        /// </summary>
        public byte[] Write()
        {
            // Order written: Index, IsChecked, the three selections, then ResultCode; changing it
            // breaks Read on existing data.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            BaseParseUtility.WriteObject(ms, this.Index);
            BaseParseUtility.WriteObject(ms, this.IsChecked);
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
