/*
 * Creates or edits one AttendanceClasses record in a popup. When a record is passed in, the dialog
 * binds to a copy made by BaseObject.Clone and keeps the passed object as ModifyObject, which
 * decides later whether OK creates or updates. The rule choices come from AttendanceRuleHelper's
 * rule dictionary. On OK, Check validates and normalises the time periods, including marking the
 * ones that run past midnight. The chosen colours and rule are then copied into Classes, and it is
 * sent with Cmd0x0003 (new) or Cmd0x0005 (modify). The dialog closes only when the command reports
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;

using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Comm;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// ClassesDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ClassesDialog : BasePopupWindowV2
    {
        public static readonly DependencyProperty ClassesProperty =
           DependencyProperty.Register("Classes", typeof(AttendanceClasses), typeof(ClassesDialog));
        public static readonly DependencyProperty RuleListProperty =
           DependencyProperty.Register("RuleList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(ClassesDialog));
        /// <summary>
        /// Defaults to 0, which Check treats as "no rule selected".
        /// </summary>
        public static readonly DependencyProperty SelectedRuleProperty =
           DependencyProperty.Register("SelectedRule", typeof(int), typeof(ClassesDialog),
                                        new PropertyMetadata(0));

        /// <summary>
        /// The Black and Lime defaults apply only to new records, because the constructor
        /// overwrites both brushes only when editing.
        /// </summary>
        public static readonly DependencyProperty TagBrushProperty =
           DependencyProperty.Register("TagBrush", typeof(SolidColorBrush), typeof(ClassesDialog),
                                        new PropertyMetadata(Brushes.Black));
        public static readonly DependencyProperty HolidayBrushProperty =
            DependencyProperty.Register("HolidayBrush", typeof(SolidColorBrush), typeof(ClassesDialog),
                                        new PropertyMetadata(Brushes.Lime));

        /// <summary>
        /// 修改时绑定的对象
        /// </summary>
        public AttendanceClasses ModifyObject { get; set; }

        /// <summary>
        /// 班次
        /// </summary>
        public AttendanceClasses Classes
        {
            get { return (AttendanceClasses)GetValue(ClassesProperty); }
            set { SetValue(ClassesProperty, value); }
        }

        public ObservableCollection<KeyValuePair<int, string>> RuleList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(RuleListProperty); }
            set { SetValue(RuleListProperty, value); }
        }

        public int SelectedRule
        {
            get { return (int)GetValue(SelectedRuleProperty); }
            set { SetValue(SelectedRuleProperty, value); }
        }

        public SolidColorBrush TagBrush
        {
            get { return (SolidColorBrush)GetValue(TagBrushProperty); }
            set { SetValue(TagBrushProperty, value); }
        }
        public SolidColorBrush HolidayBrush
        {
            get { return (SolidColorBrush)GetValue(HolidayBrushProperty); }
            set { SetValue(HolidayBrushProperty, value); }
        }

        /// <summary>
        /// With no argument, a blank AttendanceClasses is bound and ModifyObject stays null, so OK
        /// will create rather than update.
        /// </summary>
        public ClassesDialog(AttendanceClasses classes = null)
        {
            InitializeComponent();


            RuleList = new ObservableCollection<KeyValuePair<int, string>>();
            if (classes != null)
            {
                ModifyObject = classes;
                // The UI edits the value returned by Clone, while ModifyObject keeps the object
                // that was passed in.
                AttendanceClasses c = BaseObject.Clone(classes);
                Classes = c;
                TagBrush = c.TagBrush;
                HolidayBrush = c.HolidayBrush;
                SelectedRule = c.BindRuleID;
            }
            else
            {
                Classes = new AttendanceClasses();
            }
            // If the helper has no rules, RuleList stays empty, and Check will then always stop at
            // the "no rule" message.
            Dictionary<int, AttendanceRule> ruleDic = AttendanceRuleHelper.Single.RuleDic;
            if (ruleDic != null && ruleDic.Count > 0)
            {
                foreach (var item in ruleDic.Values.ToList())
                {
                    RuleList.Add(new KeyValuePair<int, string>(item.ID, item.Name));
                }
            }
            this.Loaded += new RoutedEventHandler(SchedualDialog_Loaded);
        }

        /// <summary>
        /// The handler only detaches itself and does no other work.
        /// </summary>
        private void SchedualDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(SchedualDialog_Loaded);
        }

        private void btnAddClasses_Click(object sende, RoutedEventArgs e)
        {
            // A record holds at most four time periods; a fifth add shows a message instead.
            if (Classes.TimeList.Count < 4)
            {
                ClassesTimeInterval time = new ClassesTimeInterval();
                Classes.TimeList.Add(time);
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key959));
            }
        }

        /// <summary>
        /// Always removes the last period and does nothing when the list is empty.
        /// </summary>
        private void btnDeleteClasses_Click(object sender, RoutedEventArgs e)
        {
            if (Classes.TimeList.Count > 0)
            {
                Classes.TimeList.RemoveAt(Classes.TimeList.Count - 1);
            }
        }

        /// <summary>
        /// The Windows Forms colour dialog is used. Only R, G and B are copied, so the resulting
        /// brush is always fully opaque.
        /// </summary>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var cdlg = new System.Windows.Forms.ColorDialog();
            if (cdlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var color = cdlg.Color;
                TagBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(
                    color.R, color.G, color.B));
            }
        }

        private void Border_MouseDown2(object sender, MouseButtonEventArgs e)
        {
            var cdlg = new System.Windows.Forms.ColorDialog();
            if (cdlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var color = cdlg.Color;
                HolidayBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(
                    color.R, color.G, color.B));
            }
        }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            if (Check())
            {
                Classes.ColorR = TagBrush.Color.R;
                Classes.ColorG = TagBrush.Color.G;
                Classes.ColorB = TagBrush.Color.B;
                Classes.HolidayColorR = HolidayBrush.Color.R;
                Classes.HolidayColorG = HolidayBrush.Color.G;
                Classes.HolidayColorB = HolidayBrush.Color.B;
                Classes.BindRuleID = SelectedRule;
                // RuleName is taken from the RuleList entry whose key equals SelectedRule. If none
                // matches, RuleName keeps its previous value.
                foreach (var item in RuleList)
                {
                    if (item.Key == SelectedRule)
                    {
                        Classes.RuleName = item.Value;
                        break;
                    }
                }

                if (ModifyObject == null)
                {
                    // The new record is sent with an IdentityGUID built from ObjectType.Organize,
                    // 1 and 0. On failure the dialog stays open so the user can correct it and
                    // retry.
                    YKTCmdHelper.Cmd0x0003(messageBag =>
                    {
                        if (messageBag.Head.IsFailed)
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key960),
                                                      LanguageManager.GetString(messageBag.Head.ResultCode)));
                            return;
                        }
                        this.Close();
                    }, Classes, new IdentityGUID(ObjectType.Organize, 1, 0));
                }
                else
                {
                    // The edited copy is sent. ModifyObject itself is not changed here.
                    YKTCmdHelper.Cmd0x0005((newObj, resultCode) =>
                    {
                        if (resultCode.IsError())
                        {
                            MessageBoxEx.ShowDialog(
                                string.Format(LanguageManager.GetString(CommKey.Comm_Key961), LanguageManager.GetString(resultCode)));
                            return;
                        }
                        this.Close();
                    }, Classes);
                }

            }
        }

        /// <summary>
        /// Runs several checks in order and stops at the first failure with a message. As side
        /// effects it rewrites the dates and cross-day flags of every period, and may push an
        /// off-duty time to the next day.
        /// </summary>
        private bool Check()
        {
            if (string.IsNullOrWhiteSpace(Classes.Name))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key927));
                return false;
            }
            if (SelectedRule == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key962));
                return false;
            }
            if (Classes.TimeList.Count == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key963));
                return false;
            }
            // On and off times are pinned to 1 Jan 2000, keeping the time of day, and both
            // cross-day flags are cleared. Because of this, pressing OK again after a failed check
            // starts from the same clean state rather than stacking extra days.
            foreach (var item in Classes.TimeList)
            {
                item.OffDutyTime = new DateTime(2000, 1, 1, item.OffDutyTime.Hour,
                    item.OffDutyTime.Minute, item.OffDutyTime.Second);
                item.OnDutyTime = new DateTime(2000, 1, 1, item.OnDutyTime.Hour,
                    item.OnDutyTime.Minute, item.OnDutyTime.Second);

                item.OnDutyInterDay = false;
                item.OffDutyInterDay = false;
            }

            // Equal to Count means "no period crosses midnight", so the marking loop further down
            // does nothing.
            int firstNextDay = Classes.TimeList.Count;

            for (int i = 0; i < Classes.TimeList.Count; i++)
            {
                ClassesTimeInterval classTimeItem = Classes.TimeList[i];

                // If the on-duty time is not strictly inside its begin/end window, the window
                // wraps past midnight. Example: begin 23:30, on 00:10, end 00:40 gives on <=
                // begin, so this period and all later ones are marked as next-day.
                if (classTimeItem.OnDutyTime.TimeOfDay <= classTimeItem.BeginOnDutyTime.TimeOfDay
                   || classTimeItem.OnDutyTime.TimeOfDay >= classTimeItem.EndOnDutyTime.TimeOfDay)
                {
                    // A window with begin, on and end all at 00:00 is treated as unset and skipped
                    // rather than seen as wrapping.
                    if (classTimeItem.BeginOnDutyTime.TimeOfDay == TimeSpan.Zero
                      && classTimeItem.OnDutyTime.TimeOfDay == TimeSpan.Zero
                      && classTimeItem.EndOnDutyTime.TimeOfDay == TimeSpan.Zero)
                    {
                        continue;
                    }
                    classTimeItem.OnDutyInterDay = true;
                    classTimeItem.OffDutyInterDay = true;
                    firstNextDay = i + 1;
                    // Only the first crossing is detected here. Every period after it is flagged
                    // by the loop that follows.
                    break;
                }
                // An off-duty time not after the on-duty time means work ends the next day.
                // Example: on 22:00, off 06:00 becomes off 2000-01-02 06:00, and this period's
                // off-duty flag is set.
                if (classTimeItem.OffDutyTime.TimeOfDay <= classTimeItem.OnDutyTime.TimeOfDay)
                {
                    if (classTimeItem.BeginOffDutyTime.TimeOfDay == TimeSpan.Zero
                      && classTimeItem.OffDutyTime.TimeOfDay == TimeSpan.Zero
                      && classTimeItem.EndOffDutyTime.TimeOfDay == TimeSpan.Zero)
                    {
                        continue;
                    }
                    // Periods in NoBrushCard mode never have their off-duty time moved to the next
                    // day.
                    if (classTimeItem.Mode == AttendanceBrushCardMode.NoBrushCard)
                    {
                        continue;
                    }
                    classTimeItem.OffDutyTime = classTimeItem.OffDutyTime.AddDays(1.0);
                    classTimeItem.OffDutyInterDay = true;
                    firstNextDay = i + 1;
                    break;
                }
            }

            // Every period after the one that crossed midnight lies entirely on the next day, so
            // both of its flags are set.
            for (int i = firstNextDay; i < Classes.TimeList.Count; i++)
            {
                ClassesTimeInterval classTimeItem = Classes.TimeList[i];
                classTimeItem.OnDutyInterDay = true;
                classTimeItem.OffDutyInterDay = true;
            }

            #region 判断是否有重叠

            // Each period's check-in window must not begin before the previous period's check-out
            // window ends. The message receives the 1-based numbers of the two periods; for
            // example, i = 1 reports periods 2 and 1.
            for (int i = 0; i < Classes.TimeList.Count; i++)
            {
                ClassesTimeInterval classTimeItem = Classes.TimeList[i];

                if (i > 0)
                {
                    if (classTimeItem.BeginOnDutyTime < Classes.TimeList[i - 1].EndOffDutyTime)
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key964),
                            i + 1, i));
                        return false;
                    }
                }
            }

            #endregion
            TimeSpan ts;
            #region 设置班次工作时间不能少于30分钟

            // Only periods whose on time is before their off time are counted. An off time that
            // stayed at or before its on time (the skipped cases above) adds nothing. Each counted
            // period needs at least 1800 seconds; for example, 08:00 to 08:20 is 1200 seconds and
            // is rejected.
            TimeSpan workTime = new TimeSpan();
            foreach (var item in Classes.TimeList)
            {
                if (item.OnDutyTime < item.OffDutyTime)
                {
                    ts = item.OffDutyTime - item.OnDutyTime;
                    if (ts.TotalSeconds < 30 * 60)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key965));
                        return false;
                    }
                    workTime += ts;
                }
            }
            // The counted periods together may not exceed 24 hours.
            if (workTime.TotalHours > 24)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key966));
                return false;
            }
            #endregion

            return true;
        }
    }
}
