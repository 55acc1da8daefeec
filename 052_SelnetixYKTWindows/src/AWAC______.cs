/*
 * Holds weekly time-interval data for display. One class groups seven per-weekday time items under
 * an ordered record that can copy or reset them. The other extends the shared begin/end interval
 * record with a selectable pass mode and a brush derived from it. Create builds the full grid of
 * eight records, each filled by CreateEmptyList, so copies between two grids line up item for
 * item. CopyTo moves only start and end times between records of equal item count, optionally
 * limited to chosen 1-based positions, and setters call OnPropertyChanged for their own name and
 * for computed properties that depend on them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Selnetix.Language;
using Selnetix.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// BH804时间段记录
    /// </summary>
    public class TimeIntervalBH804RecordV2 : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        private bool m_IsChecked;

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.m_IsChecked;
            }
            set
            {
                this.m_IsChecked = value;
                this.OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// 子项集合
        /// </summary>
        private ObservableCollection<ItemTimeRecord> m_Items;

        /// <summary>
        /// 子项集合
        /// </summary>
        public ObservableCollection<ItemTimeRecord> Items
        {
            get { return m_Items; }
            set { m_Items = value; this.OnPropertyChanged("Items"); }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public TimeIntervalBH804RecordV2()
        {
            // Starts with an empty collection so Items is never null after construction; Create
            // replaces it with the seven-item week list.
            this.Items = new ObservableCollection<ItemTimeRecord>();
        }

        /// <summary>
        /// 复制到(刷新状态)
        /// </summary>
        /// <param name="targetRecord">目标记录</param>
        public void CopyTo(TimeIntervalBH804RecordV2 targetRecord)
        {
            // Copies nothing, without error, when the target is null or its item count differs
            // from this record's. Items are matched by position, so both sides must be built in
            // the same weekday order, as CreateEmptyList does.
            if (targetRecord != null && targetRecord.Items.Count == this.Items.Count)
            {
                for (int i = 0; i < targetRecord.Items.Count; i++)
                {
                    targetRecord.Items[i].StartTime = this.Items[i].StartTime;
                    targetRecord.Items[i].EndTime = this.Items[i].EndTime;
                }
            }
        }

        /// <summary>
        /// 复制到(刷新状态)
        /// </summary>
        /// <param name="targetRecord">目标记录</param>
        public void CopyTo(TimeIntervalBH804RecordV2 targetRecord, List<int> filterhash)
        {
            // Same rule as the unfiltered overload: a null target or a count mismatch makes the
            // call do nothing.
            if (targetRecord != null && targetRecord.Items.Count == this.Items.Count)
            {
                for (int i = 0; i < targetRecord.Items.Count; i++)
                {
                    // filterhash holds 1-based positions, so the index is shifted by one: a filter
                    // of {1, 3} copies the items at indexes 0 and 2 and leaves the rest unchanged.
                    // filterhash must be non-null whenever the counts match.
                    if (filterhash.Contains(i + 1))
                    {
                        targetRecord.Items[i].StartTime = this.Items[i].StartTime;
                        targetRecord.Items[i].EndTime = this.Items[i].EndTime;
                    }
                }
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Iterates a copy made by ToList and calls each item's own Reset; the collection keeps
            // the same items.
            this.Items.ToList().ForEach(c =>
            {
                c.Reset();
            });
        }


        /// <summary>
        /// 创建
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<TimeIntervalBH804RecordV2> Create()
        {
            ObservableCollection<TimeIntervalBH804RecordV2> tmpObj = new ObservableCollection<TimeIntervalBH804RecordV2>();

            // Always builds eight records with Order 1 to 8, and each gets its own fresh
            // seven-item list rather than a shared one.
            for (int i = 1; i <= 8; i++)
            {
                TimeIntervalBH804RecordV2 tmpRecord = new TimeIntervalBH804RecordV2();
                tmpRecord.Order = i;
                tmpRecord.Items = TimeIntervalBH804RecordV2.CreateEmptyList();

                tmpObj.Add(tmpRecord);
            }
            return tmpObj;
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<ItemTimeRecord> CreateEmptyList()
        {
            ObservableCollection<ItemTimeRecord> tmpObj = new ObservableCollection<ItemTimeRecord>();
            // Seven items with Week 1 to 7, each created with two zero time spans.
            for (int j = 1; j <= 7; j++)
            {
                ItemTimeRecord tmp = new ItemTimeRecord(TimeSpan.Zero, new TimeSpan(0, 0, 0));
                tmp.Week = j;
                tmpObj.Add(tmp);
            }
            return tmpObj;
        }
    }

    /// <summary>
    /// 时间段记录_通过
    /// </summary>
    public class TimeIntervalThroughRecordV2 : BaseTimeIntervalRecord
    {
        /// <summary>
        /// 通过类型列表
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<KeyValuePair<ThroughType, string>> m_ThroughTypeList;
        /// <summary>
        /// 通过类型列表
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<KeyValuePair<ThroughType, string>> ThroughTypeList
        {
            get
            {
                return this.m_ThroughTypeList;
            }
            set
            {
                this.m_ThroughTypeList = value;
                this.OnPropertyChanged("ThroughTypeList");
            }
        }

        /// <summary>
        /// 选中的通过类型
        /// </summary>
        private ThroughType m_SelectedThroughType;
        /// <summary>
        /// 选中的通过类型
        /// </summary>
        public ThroughType SelectedThroughType
        {
            get
            {
                return this.m_SelectedThroughType;
            }
            set
            {
                this.m_SelectedThroughType = value;
                this.OnPropertyChanged("SelectedThroughType");
                // ThroughBrush is computed from this value and has no setter, so it is signalled
                // here as well.
                this.OnPropertyChanged("ThroughBrush");
            }
        }
        /// <summary>
        /// 选中的通过类型笔刷
        /// </summary>
        public System.Windows.Media.SolidColorBrush ThroughBrush
        {
            get
            {
                // Returns a new brush on every read: NormallyOpen maps to LimeGreen, NormallyClose
                // to a fixed RGB color, and ManagerCard or any other value to SkyBlue.
                switch (this.SelectedThroughType)
                {
                    case ThroughType.NormallyOpen:
                        return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LimeGreen);
                    case ThroughType.NormallyClose:
                        return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(218, 79, 73));
                    case ThroughType.ManagerCard:
                    default:
                        return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.SkyBlue);
                }
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public TimeIntervalThroughRecordV2()
            : base()
        {
            // The selectable list is filled with a single entry, NormallyClose, paired with the
            // text EnumHelper.GetEnumDes returns for it.
            this.ThroughTypeList = new System.Collections.ObjectModel.ObservableCollection<KeyValuePair<ThroughType, string>>();
            this.ThroughTypeList.Add(new KeyValuePair<ThroughType, string>(ThroughType.NormallyClose, EnumHelper.GetEnumDes(ThroughType.NormallyClose)));
        }
    }
}
