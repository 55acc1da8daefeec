/*
 * Popup that gathers a holiday's name, start and end time, door-open prohibition, loop flag,
 * remark and mode through bound dependency properties. On OK it validates the input with Check.
 * Only if that passes does it build a new HolidayRecordV2 into CurrentRecord and set DialogResult
 * to OK; a failed check shows a message and leaves the result unset. The defaults span today from
 * 00:00:00 to 23:59:59, with loop on and mode Mode3, so in a fresh dialog only the empty name
 * fails Check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Selnetix.CustomControl;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// EditHolidayDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditHolidayDialog : BusinessPopupWindow
    {
        #region 构造函数
        public EditHolidayDialog(BusinessType businessType, HolidayRecordV2 record = null)
        {
            InitializeComponent();
            BusinessType = businessType;
            CurrentRecord = record;
            // HolidayModeList is replaced with the pairs from CommHelper.Fill, each a HolidayMode
            // with its display string.
            HolidayModeList = CommHelper.Fill<HolidayMode>();
        }

        // 当前记录
        public HolidayRecordV2 CurrentRecord { get; set; }
        #endregion 构造函数
        #region 假日名称 绑定属性
        /// <summary>
        /// 假日名称 绑定属性
        /// </summary>
        public static readonly DependencyProperty HolidayNameProperty = DependencyProperty.Register(
            "HolidayName",
            typeof(string),
            typeof(EditHolidayDialog),
            new PropertyMetadata(string.Empty));
        public string HolidayName
        {
            get { return (string)GetValue(HolidayNameProperty); }
            set { SetValue(HolidayNameProperty, value); }
        }
        #endregion
        #region 开始时间 绑定属性
        /// <summary>
        /// 开始时间 绑定属性
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty = DependencyProperty.Register(
            "StartTime",
            typeof(DateTime),
            typeof(EditHolidayDialog),
            new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0)));
        /// <summary>
        /// The StartTime and EndTime defaults come from DateTime.Now, read once when the static
        /// fields initialize. They therefore mark the day the class was first used, not the day
        /// each dialog opens.
        /// </summary>
        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }
        #endregion
        #region 结束时间 绑定属性
        /// <summary>
        /// 结束时间 绑定属性
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty = DependencyProperty.Register(
            "EndTime",
            typeof(DateTime),
            typeof(EditHolidayDialog),
            new PropertyMetadata(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59)));
        /// <summary>
        /// The 23:59:59 default keeps the default range inside one day, so Check's rule that
        /// StartTime is before EndTime holds without edits.
        /// </summary>
        public DateTime EndTime
        {
            get { return (DateTime)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }
        #endregion
        #region 禁止开门 绑定属性
        /// <summary>
        /// 禁止开门 绑定属性
        /// </summary>
        public static readonly DependencyProperty IsProhibitOpenDoorProperty = DependencyProperty.Register(
            "IsProhibitOpenDoor",
            typeof(bool),
            typeof(EditHolidayDialog),
            new PropertyMetadata(false));
        /// <summary>
        /// Copied unchanged into the record's IsProhibitOpenDoor; it defaults to false.
        /// </summary>
        public bool IsProhibitOpenDoor
        {
            get { return (bool)GetValue(IsProhibitOpenDoorProperty); }
            set { SetValue(IsProhibitOpenDoorProperty, value); }
        }
        #endregion
        #region 是否循环 绑定属性
        /// <summary>
        /// 是否循环 绑定属性
        /// </summary>
        public static readonly DependencyProperty IsLoopProperty = DependencyProperty.Register(
            "IsLoop",
            typeof(bool),
            typeof(EditHolidayDialog),
            new PropertyMetadata(true));
        public bool IsLoop
        {
            get { return (bool)GetValue(IsLoopProperty); }
            set { SetValue(IsLoopProperty, value); }
        }
        #endregion
        #region 备注 绑定属性
        /// <summary>
        /// 备注 绑定属性
        /// </summary>
        public static readonly DependencyProperty RemarkProperty = DependencyProperty.Register(
            "Remark",
            typeof(string),
            typeof(EditHolidayDialog),
            new PropertyMetadata(string.Empty));
        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }
        #endregion
        #region 假日模式类型枚举 绑定
        /// <summary>
        /// 假日模式类型枚举 绑定属性
        /// </summary>
        public static readonly DependencyProperty HolidayModeListProperty = DependencyProperty.Register(
            "HolidayModeList",
            typeof(ObservableCollection<KeyValuePair<HolidayMode, string>>),
            typeof(EditHolidayDialog),
            new PropertyMetadata(null));

        /// <summary>
        /// 假日模式类型枚举
        /// </summary>
        public ObservableCollection<KeyValuePair<HolidayMode, string>> HolidayModeList
        {
            get { return (ObservableCollection<KeyValuePair<HolidayMode, string>>)GetValue(HolidayModeListProperty); }
            set { SetValue(HolidayModeListProperty, value); }
        }
        #endregion
        #region 当前假日模式 绑定属性
        public static readonly DependencyProperty SelectedHolidayModeProperty = DependencyProperty.Register(
            "SelectedHolidayMode",
            typeof(HolidayMode),
            typeof(EditHolidayDialog),
            new PropertyMetadata(HolidayMode.Mode3));
        /// <summary>
        /// SelectedHolidayMode starts at Mode3 and is copied into the record's Mode on OK.
        /// </summary>
        public HolidayMode SelectedHolidayMode
        {
            get { return (HolidayMode)GetValue(SelectedHolidayModeProperty); }
            set { SetValue(SelectedHolidayModeProperty, value); }
        }
        #endregion
        protected override void OnProcessOKClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Check())
            {
                // A new record is built on every successful OK, so the object passed to the
                // constructor is replaced, not edited.
                CurrentRecord = new HolidayRecordV2();
                CurrentRecord.HolidayName = HolidayName;
                CurrentRecord.StartHolidayTime = StartTime;
                CurrentRecord.EndHolidayTime = EndTime;
                CurrentRecord.IsProhibitOpenDoor = IsProhibitOpenDoor;
                CurrentRecord.UseLoop = IsLoop;
                CurrentRecord.Remark = Remark;
                CurrentRecord.Mode = SelectedHolidayMode;

                // DialogResult is set only after every field of the new record is assigned, so
                // CurrentRecord is complete once the result is OK.
                this.DialogResult = DialogResultEx.OK;
            }
        }

        #region Check
        /// <summary>
        /// 数据有效性检查方法
        /// </summary>
        /// <returns></returns>
        private bool Check()
            {
            // The checks run in order and stop at the first failure, so each click shows at most
            // one message. A name made only of spaces counts as empty.
            if (string.IsNullOrWhiteSpace(HolidayName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1051));
                return false;
            }
            // Equal times are rejected too: a start and end both at 08:00 on the same day fail
            // here.
            if (StartTime >= EndTime)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1052));
                return false;
            }
            // TimeSpan.Days counts whole days only. From 1 Jan 00:00 to 31 Jan 23:59:59 is 30 days
            // 23:59:59, so Days is 30 and the range is accepted. Ending at 1 Feb 00:00 gives 31
            // and is rejected.
            if ((EndTime - StartTime).Days > 30)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1053));
                return false;
            }
            return true;
        }
        #endregion 
    } // end class
} // end namespace
