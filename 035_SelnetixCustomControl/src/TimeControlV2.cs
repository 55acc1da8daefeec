/*
 * A date and time picker built on ComboBox that keeps one DateTime, DTime, in step with two views:
 * the ComboBox's own string Items, filled according to TimeType, and six ListBox template parts
 * listing TimeRecordV2 entries from year to second. A pick in a ListBox rebuilds DTime from the
 * picked part plus the other parts held in SelectedYear through SelectedSecond, and a year or
 * month pick also resizes the day list. Each DTime change reselects the matching string item and
 * rewrites DTimeDes in the format set by Mode, which also hides or shows the ListBox columns.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// These are the template parts the code looks up by name. The six ListBoxes hold the year to
    /// second lists, and PART_Popup is closed after a second is picked. OnApplyTemplate wires
    /// handlers only when PART_Year exists, and then uses the other five ListBoxes without checking
    /// them.
    /// </summary>
    [TemplatePart(Name = "PART_Day", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_Popup", Type = typeof(Popup))]
    [TemplatePart(Name = "PART_Minute", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_Second", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_Year", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_Month", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_Hour", Type = typeof(ListBox))]
    public class TimeControlV2 : ComboBox
    {
        /// <summary>
        /// Routed command handled by Min_Click, which sets the time of day to 00:00:00 on the
        /// current date. The first argument is the command's display text.
        /// </summary>
        public static RoutedUICommand MinCommand = new RoutedUICommand("最小", "MinCommand", typeof(TimeControlV2));
        /// <summary>
        /// Routed command handled by Max_Click, which sets the time of day to 23:59:59 on the
        /// current date.
        /// </summary>
        public static RoutedUICommand MaxCommand = new RoutedUICommand("最大", "MaxCommand", typeof(TimeControlV2));

        /// <summary>
        /// The chosen date and time. Its default is DateTime.Now, read once when this static
        /// metadata is created, so every instance without its own value shares that one moment. A
        /// default value does not run the callback below, so DTimeDes stays empty and no item is
        /// selected until DTime or Mode is actually set.
        /// </summary>
        public static readonly DependencyProperty DTimeProperty = DependencyProperty.Register("DTime", typeof(DateTime),
            typeof(TimeControlV2), new PropertyMetadata(DateTime.Now, (o, e) =>
            {
                // Any exception here is logged and swallowed, for example an index past the end of
                // Items when Items does not hold the list for TimeType. DTime keeps the new value,
                // because the property is already stored when this callback runs.
                try
                {
                    DateTime Value = (DateTime)e.NewValue;
                    TimeControlV2 control = o as TimeControlV2;
                    // In the designer, neither Items, the selection nor DTimeDes is touched.
                    if (!DesignerProperties.GetIsInDesignMode(control))
                    {
                        // In Day mode the item list depends on the month, so it is rebuilt on
                        // every value change. The count is the Gregorian month length of the
                        // new year and month, for example 29 items for February 2024.
                        if (control.TimeType == TimeType.Day)
                        {
                            // Items are rebuilt before the switch below reads Items[Value.Day -
                            // 1]. Because the count is the length of Value's own month, that index
                            // is always inside the new list.
                            int count = DateTime.DaysInMonth(Value.Year, Value.Month);
                            control.Items.Clear();
                            for (int i = 1; i <= count; i++)
                            {
                                // Items are two-digit strings starting at 01, so index i - 1 holds
                                // day i.
                                control.Items.Add(i.ToString().PadLeft(2, '0'));
                            }
                        }
                        // Each case turns one part of Value into an index into Items. With
                        // TimeType Unknown no case matches, and the selection stays as it is.
                        switch (control.TimeType)
                        {
                            case TimeType.Month:
                                // Month items run 01 to 12, so month 3 selects index 2, the string
                                // 03.
                                control.SelectedItem = control.Items[Value.Month - 1];
                                break;
                            case TimeType.Day:
                                control.SelectedItem = control.Items[Value.Day - 1];
                                break;
                            case TimeType.Week:
                                {
                                    // DayOfWeek counts Sunday as 0, while the seven Week items run
                                    // Monday first. Wednesday (3) gives index 2, item 03. Sunday
                                    // gives -1, which is moved to 6, item 07.
                                    int index = ((int)Value.DayOfWeek) - 1;
                                    index = index == -1 ? 6 : index;
                                    control.SelectedItem = control.Items[index];
                                }
                                break;
                            case TimeType.Hour:
                                // Hour, minute and second items start at 00, so the part itself is
                                // the index. Hour 9 selects 09.
                                control.SelectedItem = control.Items[Value.Hour];
                                break;
                            case TimeType.Minute:
                                control.SelectedItem = control.Items[Value.Minute];
                                break;
                            case TimeType.Second:
                                control.SelectedItem = control.Items[Value.Second];
                                break;
                        }

                        // The format table here matches the one in the Mode callback, so a format
                        // change must be made in both. MD has no case and leaves DTimeDes
                        // unchanged. The colon in these patterns is the current culture's time
                        // separator, while hyphens are copied as written.
                        switch (control.Mode)
                        {
                            case TimeMode.HM:
                                control.DTimeDes = Value.ToString("HH:mm");
                                break;
                            case TimeMode.HMS:
                                control.DTimeDes = Value.ToString("HH:mm:ss");
                                break;
                            case TimeMode.YMD:
                                control.DTimeDes = Value.ToString("yyyy-MM-dd");
                                break;
                            case TimeMode.YMDH:
                                // 0 is not a DateTime format specifier, so minutes and seconds
                                // print as literal zeros. 14:37:05 is shown as 14:00:00 after the
                                // date.
                                control.DTimeDes = Value.ToString("yyyy-MM-dd HH:00:00");
                                break;
                            case TimeMode.YMDHM:
                                control.DTimeDes = Value.ToString("yyyy-MM-dd HH:mm");
                                break;
                            case TimeMode.YMDHMS:
                                control.DTimeDes = Value.ToString("yyyy-MM-dd HH:mm:ss");
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, without the stack trace.
                    Log.WriteLog("TimeControlV2时间赋值异常： " + ex.Message, Comm.LogLevel.Error);
                }
            }));

        /// <summary>
        /// Text form of DTime in the Mode format, written only by the DTime and Mode callbacks. It
        /// is empty until one of them runs.
        /// </summary>
        public static readonly DependencyProperty DTimeDesProperty = DependencyProperty.Register("DTimeDes", typeof(string),
            typeof(TimeControlV2), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Selects which ListBox columns are visible and which format DTimeDes uses. The default
        /// YMDHMS does not run this callback, so until Mode is set the column widths keep their own
        /// 1* defaults, which equally means all six columns are shown.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(TimeMode),
            typeof(TimeControlV2), new PropertyMetadata(TimeMode.YMDHMS, (o, e) =>
            {
                // Unlike the DTime and TimeType callbacks, this one runs in the designer too and
                // has no try/catch.
                var control = o as TimeControlV2;
                var mode = (TimeMode)e.NewValue;
                // A width of 0 hides a column, and 1* shares the free space equally with the other
                // visible columns. MD falls through to HM and shows only hour and minute. YMDH,
                // YMDHM, YMDHMS and any other value take the default branch and show all six
                // columns.
                switch (mode)
                {
                    case TimeMode.MD:
                    case TimeMode.HM:
                        control.YearColumnWidth = new GridLength(0);
                        control.MonthColumnWidth = new GridLength(0);
                        control.DayColumnWidth = new GridLength(0);
                        control.SecondColumnWidth = new GridLength(0);
                        control.HourColumnWidth = new GridLength(1, GridUnitType.Star);
                        control.MinuteColumnWidth = new GridLength(1, GridUnitType.Star);
                        break;
                    case TimeMode.HMS:
                        control.YearColumnWidth = new GridLength(0);
                        control.MonthColumnWidth = new GridLength(0);
                        control.DayColumnWidth = new GridLength(0);
                        control.HourColumnWidth = new GridLength(1, GridUnitType.Star);
                        control.MinuteColumnWidth = new GridLength(1, GridUnitType.Star);
                        control.SecondColumnWidth = new GridLength(1, GridUnitType.Star);
                        break;
                    case TimeMode.YMD:
                        control.HourColumnWidth = new GridLength(0);
                        control.MinuteColumnWidth = new GridLength(0);
                        control.SecondColumnWidth = new GridLength(0);
                        control.YearColumnWidth = new GridLength(1, GridUnitType.Star);
                        control.MonthColumnWidth = new GridLength(1, GridUnitType.Star);
                        control.DayColumnWidth = new GridLength(1, GridUnitType.Star);
                        break;
                    default:
                        control.YearColumnWidth = new GridLength(1, GridUnitType.Star);
                        control.MonthColumnWidth = new GridLength(1, GridUnitType.Star);
                        control.DayColumnWidth = new GridLength(1, GridUnitType.Star);
                        control.SecondColumnWidth = new GridLength(1, GridUnitType.Star);
                        control.HourColumnWidth = new GridLength(1, GridUnitType.Star);
                        control.MinuteColumnWidth = new GridLength(1, GridUnitType.Star);
                        break;
                }

                // Uses the same formats as the DTime callback but reads the current DTime, so
                // switching Mode refreshes the text without a new DTime. MD again leaves the text
                // as it was.
                switch (mode)
                {
                    case TimeMode.HM:
                        control.DTimeDes = control.DTime.ToString("HH:mm"); break;
                    case TimeMode.HMS:
                        control.DTimeDes = control.DTime.ToString("HH:mm:ss"); break;
                    case TimeMode.YMD:
                        control.DTimeDes = control.DTime.ToString("yyyy-MM-dd"); break;
                    case TimeMode.YMDH:
                        control.DTimeDes = control.DTime.ToString("yyyy-MM-dd HH:00:00"); break;
                    case TimeMode.YMDHM:
                        control.DTimeDes = control.DTime.ToString("yyyy-MM-dd HH:mm"); break;
                    case TimeMode.YMDHMS:
                        control.DTimeDes = control.DTime.ToString("yyyy-MM-dd HH:mm:ss"); break;
                }
            }));

        /// <summary>
        /// Chooses which DateTime part the ComboBox's own Items list. The callback only fills
        /// Items; the matching item is selected by the DTime callback, so a selection appears only
        /// when DTime changes after TimeType is set.
        /// </summary>
        public static readonly DependencyProperty TimeTypeProperty = DependencyProperty.Register("TimeType", typeof(TimeType),
            typeof(TimeControlV2), new PropertyMetadata(TimeType.Unknown, (o, e) =>
            {
                var control = o as TimeControlV2;
                if (!DesignerProperties.GetIsInDesignMode(control))
                {
                    // Clearing Items also drops the ComboBox's current selection, so each TimeType
                    // change starts with nothing selected.
                    control.Items.Clear();
                    switch ((TimeType)e.NewValue)
                    {
                        case TimeType.Month:
                            {
                                for (int i = 1; i <= 12; i++)
                                {
                                    control.Items.Add(i.ToString().PadLeft(2, '0'));
                                }
                                break;
                            }
                        case TimeType.Week:
                            {
                                // Seven items, 01 to 07. The Week case in the DTime callback maps
                                // them to Monday through Sunday.
                                for (int i = 1; i <= 7; i++)
                                {
                                    control.Items.Add(i.ToString().PadLeft(2, '0'));
                                }
                                break;
                            }
                        // Day items depend on the month, so they stay empty here. The DTime
                        // callback builds them on every value change.
                        case TimeType.Day:
                            break;
                        case TimeType.Hour:
                            {
                                for (int i = 0; i <= 23; i++)
                                {
                                    control.Items.Add(i.ToString().PadLeft(2, '0'));
                                }
                                break;
                            }
                        case TimeType.Minute:
                        case TimeType.Second:
                            {
                                for (int i = 0; i <= 59; i++)
                                {
                                    control.Items.Add(i.ToString().PadLeft(2, '0'));
                                }
                                break;
                            }
                        default:
                            break;
                    }
                }
            }));

        /// <summary>
        /// A brush property with no code use in this class. Its default is one black
        /// SolidColorBrush instance, shared through the metadata by every control that does not set
        /// its own.
        /// </summary>
        public static readonly DependencyProperty TimeForegroundProperty = DependencyProperty.Register("TimeForeground", typeof(SolidColorBrush),
            typeof(TimeControlV2), new PropertyMetadata(new SolidColorBrush(Colors.Black)));


        /// <summary>
        /// Lists of TimeRecordV2 entries, one list per part from month to second. The handlers
        /// index them by position, so each must stay in ascending order starting at the part's
        /// first value. All of them start null and are created by the constructor.
        /// </summary>
        public static readonly DependencyProperty MonthsProperty = DependencyProperty.Register("Months", typeof(ObservableCollection<TimeRecordV2>), typeof(TimeControlV2), new PropertyMetadata(null));
        public static readonly DependencyProperty DaysProperty = DependencyProperty.Register("Days", typeof(ObservableCollection<TimeRecordV2>), typeof(TimeControlV2), new PropertyMetadata(null));
        public static readonly DependencyProperty HoursProperty = DependencyProperty.Register("Hours", typeof(ObservableCollection<TimeRecordV2>), typeof(TimeControlV2), new PropertyMetadata(null));
        public static readonly DependencyProperty MinutesProperty = DependencyProperty.Register("Minutes", typeof(ObservableCollection<TimeRecordV2>), typeof(TimeControlV2), new PropertyMetadata(null));
        public static readonly DependencyProperty SecondsProperty = DependencyProperty.Register("Seconds", typeof(ObservableCollection<TimeRecordV2>), typeof(TimeControlV2), new PropertyMetadata(null));
        /// <summary>
        /// The entry currently chosen for each part. time_SelectionChanged reads Time from all six
        /// to build DTime, and it returns without changing anything if any of them is null.
        /// </summary>
        public static readonly DependencyProperty SelectedMonthProperty = DependencyProperty.Register("SelectedMonth", typeof(TimeRecordV2), typeof(TimeControlV2), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedDayProperty = DependencyProperty.Register("SelectedDay", typeof(TimeRecordV2), typeof(TimeControlV2), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedHourProperty = DependencyProperty.Register("SelectedHour", typeof(TimeRecordV2), typeof(TimeControlV2), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedMinuteProperty = DependencyProperty.Register("SelectedMinute", typeof(TimeRecordV2), typeof(TimeControlV2), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedSecondProperty = DependencyProperty.Register("SelectedSecond", typeof(TimeRecordV2), typeof(TimeControlV2), new PropertyMetadata(null));



        /// <summary>
        /// Entries for the selectable years, filled by the constructor from the
        /// ChineseCalendarHelper range.
        /// </summary>
        public static readonly DependencyProperty YearsProperty = DependencyProperty.Register("Years", typeof(ObservableCollection<TimeRecordV2>), typeof(TimeControlV2), new PropertyMetadata(null));
        /// <summary>
        /// Grid column widths written by the Mode callback: 0 hides a column and 1* gives it an
        /// equal share. All six default to 1*.
        /// </summary>
        public static readonly DependencyProperty YearColumnWidthProperty = DependencyProperty.Register("YearColumnWidth", typeof(GridLength), typeof(TimeControlV2), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty MonthColumnWidthProperty = DependencyProperty.Register("MonthColumnWidth", typeof(GridLength), typeof(TimeControlV2), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty DayColumnWidthProperty = DependencyProperty.Register("DayColumnWidth", typeof(GridLength), typeof(TimeControlV2), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty HourColumnWidthProperty = DependencyProperty.Register("HourColumnWidth", typeof(GridLength), typeof(TimeControlV2), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty MinuteColumnWidthProperty = DependencyProperty.Register("MinuteColumnWidth", typeof(GridLength), typeof(TimeControlV2), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty SecondColumnWidthProperty = DependencyProperty.Register("SecondColumnWidth", typeof(GridLength), typeof(TimeControlV2), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty SelectedYearProperty = DependencyProperty.Register("SelectedYear", typeof(TimeRecordV2), typeof(TimeControlV2), new PropertyMetadata(null));



        /// <summary>
        /// Lock held for each time_SelectionChanged body. Monitor locks are reentrant, so a
        /// SelectionChanged raised on the same thread inside the block runs straight through
        /// instead of waiting.
        /// </summary>
        private object timeLock = new object();


        /// <summary>
        /// 设置初始化值
        /// </summary>
        public TimeControlV2()
        {
            // Any exception during setup is logged and swallowed, leaving only the collections
            // created before the failure.
            try
            {
                // The commands are bound on the control itself, so a Min or Max command raised
                // inside its template routes up to these handlers.
                this.CommandBindings.Add(new CommandBinding(MinCommand, Min_Click));
                this.CommandBindings.Add(new CommandBinding(MaxCommand, Max_Click));
                Years = new ObservableCollection<TimeRecordV2>();
                Months = new ObservableCollection<TimeRecordV2>();
                Days = new ObservableCollection<TimeRecordV2>();
                Hours = new ObservableCollection<TimeRecordV2>();
                Minutes = new ObservableCollection<TimeRecordV2>();
                Seconds = new ObservableCollection<TimeRecordV2>();
                TimeRecordV2 record;
                // DTime here is its value at construction, normally the shared default, so Days
                // first matches that month. Year and month picks in time_SelectionChanged resize
                // it later.
                int count_one = DateTime.DaysInMonth(DTime.Year, DTime.Month);
                // Years run from the Year of ChineseCalendarHelper.MinValue up to, but not
                // including, the Year of MaxValue. A DTime whose year falls outside this range has
                // no entry, and Year_StatusChanged then leaves SelectedYear alone.
                for (int i = ChineseCalendarHelper.MinValue.Year; i < ChineseCalendarHelper.MaxValue.Year; i++)
                {
                    //时间单元项
                    record = new TimeRecordV2();
                    record.Time = i;
                    Years.Add(record);
                }
                for (int i = 1; i <= 12; i++)
                {//时间单元项
                    record = new TimeRecordV2();
                    record.Time = i;
                    Months.Add(record);
                }
                // Days are numbered from 1, so Days[d - 1] holds day d, as Day_StatusChanged
                // expects.
                for (int i = 1; i <= count_one; i++)
                {//时间单元项
                    record = new TimeRecordV2();
                    record.Time = i;
                    Days.Add(record);
                }
                for (int i = 0; i <= 23; i++)
                {//时间单元项
                    record = new TimeRecordV2();
                    record.Time = i;
                    Hours.Add(record);
                }
                // Minutes and Seconds get separate record objects for the same number, so each
                // entry belongs to one list only.
                for (int i = 0; i <= 59; i++)
                {//时间单元项
                    record = new TimeRecordV2();
                    record.Time = i;
                    Minutes.Add(record);
                    //时间单元项
                    record = new TimeRecordV2();
                    record.Time = i;
                    Seconds.Add(record);
                }
                // Placeholder records that belong to no list, so time_SelectionChanged never finds
                // a null before the lists are shown. Their Time is filled on Loaded, and each is
                // replaced by a list entry once its ListBox has generated containers.
                SelectedYear = new TimeRecordV2();
                SelectedMonth = new TimeRecordV2();
                SelectedDay = new TimeRecordV2();
                SelectedHour = new TimeRecordV2();
                SelectedMinute = new TimeRecordV2();
                SelectedSecond = new TimeRecordV2();
                this.Loaded += TimeControlV2_Loaded;
            }
            catch (Exception ex)
            {
                Log.WriteLog("TimeControlV2初始化异常" + ex.Message, Comm.LogLevel.Error);
            }
        }

        /// <summary>
        /// Copies each part of DTime into the Selected records, so time_SelectionChanged reads the
        /// current date and time even before the StatusChanged handlers have swapped in list
        /// entries.
        /// </summary>
        private void TimeControlV2_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself first, so a later Loaded, such as after the control is
            // moved in the visual tree, does not write the records again.
            this.Loaded -= TimeControlV2_Loaded;
            SelectedYear.Time = DTime.Year;
            SelectedMonth.Time = DTime.Month;
            SelectedDay.Time = DTime.Day;
            SelectedHour.Time = DTime.Hour;
            SelectedMinute.Time = DTime.Minute;
            SelectedSecond.Time = DTime.Second;
        }

        /// <summary>
        /// Wires selection and container-generation handlers to the six ListBox parts. Each call
        /// adds the handlers again to whatever ListBoxes the current template holds.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if(YearCtr==null)
            {
                return;
            }
            YearCtr.SelectionChanged += time_SelectionChanged;
            MonthCtr.SelectionChanged += time_SelectionChanged;
            DayCtr.SelectionChanged += time_SelectionChanged;
            HourCtr.SelectionChanged += time_SelectionChanged;
            MinuteCtr.SelectionChanged += time_SelectionChanged;
            SecondCtr.SelectionChanged += time_SelectionChanged;
            // StatusChanged fires as a ListBox creates its item containers, including after its
            // list changes. Once containers exist, the handlers select and scroll to the entry
            // that matches DTime.
            YearCtr.ItemContainerGenerator.StatusChanged += Year_StatusChanged;
            MonthCtr.ItemContainerGenerator.StatusChanged += Month_StatusChanged;
            DayCtr.ItemContainerGenerator.StatusChanged += Day_StatusChanged;
            HourCtr.ItemContainerGenerator.StatusChanged += Hour_StatusChanged;
            MinuteCtr.ItemContainerGenerator.StatusChanged += Minute_StatusChanged;
            SecondCtr.ItemContainerGenerator.StatusChanged += Second_StatusChanged;
        }

        /// <summary>
        /// Turns a pick in one of the six ListBoxes into a new DTime. The picked part comes from
        /// the list's selected item and every other part from the Selected properties. DTime is set
        /// only when the result differs from the current value at whole seconds.
        /// </summary>
        private void time_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            lock (timeLock)
            {
                ListBox listbox = sender as ListBox;

                // An empty selection, which occurs while a list is cleared or rebuilt, is ignored.
                if (listbox == null || listbox.SelectedItems == null || listbox.SelectedItems.Count == 0)
                {
                    return;
                }

                // If several items are selected, the last one in SelectedItems is used.
                var selectItem = listbox.SelectedItems[listbox.SelectedItems.Count - 1] as TimeRecordV2;
                if (selectItem == null)
                {
                    return;
                }
                if (SelectedYear == null || SelectedMonth == null || SelectedDay == null
                    || SelectedHour == null || SelectedMinute == null || SelectedSecond == null)
                {
                    return;
                }

                // A copy of DTime cut to whole seconds, which every case compares against. A pick
                // that matches to the second leaves DTime untouched, milliseconds included. With
                // DTime at 10:20:30.500, picking minute 20 gives 10:20:30.000; that equals this
                // copy, so nothing is set.
                DateTime time = new DateTime(DTime.Year, DTime.Month, DTime.Day, DTime.Hour, DTime.Minute, DTime.Second);
                // The case is chosen by the ListBox's Name, which is its template part name.
                switch (listbox.Name)
                {
                    case "PART_Year":
                        {
                            // The day is capped at the length of the same month in the picked
                            // year. Day 29 of February moved to a year that is not a leap year
                            // becomes 28, so the DateTime constructor below gets a valid day.
                            int yearDay = SelectedDay.Time;
                            int yearDayCount = DateTime.DaysInMonth(selectItem.Time, SelectedMonth.Time);
                            if (yearDay > yearDayCount)
                            {
                                yearDay = yearDayCount;
                            }
                            // The month and time of day come from the Selected properties, not
                            // from DTime, so they follow whatever entries are selected at this
                            // moment.
                            DateTime dateTime = new DateTime(selectItem.Time, SelectedMonth.Time, yearDay, SelectedHour.Time, SelectedMinute.Time, SelectedSecond.Time);
                            if (dateTime != time)
                            {
                                DTime = dateTime;
                            }
                            // Days is resized after DTime is set, using DTime's month. Only a
                            // change in length rebuilds it, with fresh record objects, so the day
                            // ListBox gets new entries and Day_StatusChanged picks the one for
                            // DTime.Day once containers exist.
                            int count = DateTime.DaysInMonth(DTime.Year, DTime.Month);
                            if (count != Days.Count)
                            {
                                Days.Clear();
                                for (int i = 1; i <= count; i++)
                                {
                                    selectItem = new TimeRecordV2();
                                    selectItem.Time = i;
                                    Days.Add(selectItem);
                                }
                            }
                        }
                        break;
                    case "PART_Month":
                        {
                            // Unlike the year case, Days is rebuilt before the day is capped.
                            // Either way, the day never exceeds the new month's length.
                            int day = 1;
                            int month = selectItem.Time;
                            if (SelectedDay != null)
                            {
                                day = SelectedDay.Time;
                            }

                            // The length uses SelectedYear, so February gives 29 in a leap year
                            // and 28 otherwise. Moving day 31 to a 30-day month gives a 30-entry
                            // Days and day 30.
                            int dayCount = DateTime.DaysInMonth(SelectedYear.Time, selectItem.Time);
                            if (dayCount != Days.Count)
                            {
                                Days.Clear();
                                for (int i = 1; i <= dayCount; i++)
                                {
                                    selectItem = new TimeRecordV2();
                                    selectItem.Time = i;
                                    Days.Add(selectItem);
                                }
                            }
                            //月份更换后如果后天超过当前月最大天会自动显示为最大天如2-30会自动变为2-28
                            if (day > dayCount)
                            {
                                day = dayCount;
                            }

                            DateTime dateTime = new DateTime(SelectedYear.Time, month, day, SelectedHour.Time, SelectedMinute.Time, SelectedSecond.Time);
                            if (dateTime != time)
                            {
                                DTime = dateTime;
                            }
                        }
                        break;
                    case "PART_Day":
                        {//直接选择天数会定位到对应的日期
                            // The picked day is used as it stands, without the cap applied in the
                            // year and month cases.
                            DateTime dateTime = new DateTime(SelectedYear.Time, SelectedMonth.Time, selectItem.Time, SelectedHour.Time, SelectedMinute.Time, SelectedSecond.Time);
                            if (dateTime != time)
                            {
                                DTime = dateTime;
                            }
                        }
                        break;
                    case "PART_Hour":
                        {//直接选择小时会定位到对应的日期
                            DateTime dateTime = new DateTime(SelectedYear.Time, SelectedMonth.Time, SelectedDay.Time, selectItem.Time, SelectedMinute.Time, SelectedSecond.Time);
                            // Here the picked entry becomes SelectedHour and is scrolled into
                            // view. The year, month, day and second cases do not assign their
                            // Selected property.
                            SelectedHour = selectItem;
                            HourCtr.ScrollIntoView(SelectedHour);
                            if (dateTime != time)
                            {
                                DTime = dateTime;
                            }
                        }
                        break;
                    case "PART_Minute":
                        {//直接选择分钟会定位到对应的日期
                            DateTime dateTime = new DateTime(SelectedYear.Time, SelectedMonth.Time, SelectedDay.Time, SelectedHour.Time, selectItem.Time, SelectedSecond.Time);
                            // As in the hour case, the picked entry is stored and scrolled into
                            // view before DTime is compared.
                            SelectedMinute = selectItem;
                            MinuteCtr.ScrollIntoView(SelectedMinute);
                            if (dateTime != time)
                            {
                                DTime = dateTime;
                            }
                        }
                        break;
                    case "PART_Second":
                        {//直接选择秒会定位到对应的日期
                            DateTime dateTime = new DateTime(SelectedYear.Time, SelectedMonth.Time, SelectedDay.Time, SelectedHour.Time, SelectedMinute.Time, selectItem.Time);
                            // Picking a second that changes DTime also closes the popup. Picking
                            // the current second leaves the popup open.
                            if (dateTime != time)
                            {
                                DTime = dateTime;
                                if(PopupCtr!=null)
                                {
                                    PopupCtr.IsOpen = false;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Once the year list has containers, selects and scrolls to the Years entry whose Time
        /// equals DTime.Year. FindIndex returns -1 for a year outside the list, and then nothing
        /// changes.
        /// </summary>
        private void Year_StatusChanged(object sender, EventArgs e)
        {
            try
            {
                if (YearCtr != null && YearCtr.ItemContainerGenerator != null
                    && YearCtr.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    int index = Years.ToList().FindIndex(c => c.Time == DTime.Year);
                    if (index != -1 && SelectedYear != Years[index])
                    {
                        SelectedYear = Years[index];
                        // Layout is updated before ScrollIntoView, so the ListBox has arranged its
                        // containers before it scrolls.
                        YearCtr.UpdateLayout();
                        YearCtr.ScrollIntoView(SelectedYear);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("TimeControlV2 Year Exception：" + ex.Message, Comm.LogLevel.Error);
            }
        }

        private void Month_StatusChanged(object sender, EventArgs e)
        {
            try
            {
                if (MonthCtr != null && MonthCtr.ItemContainerGenerator != null
                    && MonthCtr.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {

                    // Months holds 1 to 12 in order, so DTime.Month - 1 is always a valid index;
                    // month 12 maps to Months[11].
                    if (SelectedMonth != Months[DTime.Month - 1])
                    {
                        SelectedMonth = Months[DTime.Month - 1];
                        MonthCtr.UpdateLayout();
                        MonthCtr.ScrollIntoView(SelectedMonth);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("TimeControlV2 Month Exception：" + ex.Message, Comm.LogLevel.Error);
            }
        }

        private void Day_StatusChanged(object sender, EventArgs e)
        {
            try
            {
                if (DayCtr != null && DayCtr.ItemContainerGenerator != null
                    && DayCtr.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    // Skips a Days list shorter than the day of DTime. With 28 entries and
                    // DTime.Day 31, 28 > 30 fails and the selection is left unchanged.
                    if (Days.Count > DTime.Day - 1)
                    {
                        if (SelectedDay != Days[DTime.Day - 1])
                        {
                            SelectedDay = Days[DTime.Day - 1];
                            DayCtr.UpdateLayout();
                            DayCtr.ScrollIntoView(SelectedDay);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("TimeControlV2 Day Exception：" + ex.Message, Comm.LogLevel.Error);
            }
        }

        private void Hour_StatusChanged(object sender, EventArgs e)
        {
            try
            {
                if (HourCtr != null && HourCtr.ItemContainerGenerator != null
                    && HourCtr.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    // For every hour from 0 to 23 this yields the hour itself: hour 0 gives -1 < 0
                    // and so 0, and hour 15 gives 15. Hours holds 0 to 23 in order, so the chosen
                    // entry's Time equals DTime.Hour.
                    int dIndex = DTime.Hour - 1 < 0 ? 0 : DTime.Hour;
                    if (SelectedHour != Hours[dIndex])
                    {
                        SelectedHour = Hours[dIndex];
                        HourCtr.ScrollIntoView(SelectedHour);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("TimeControlV2 Hour Exception：" + ex.Message, Comm.LogLevel.Error);
            }
        }

        private void Minute_StatusChanged(object sender, EventArgs e)
        {
            try
            {
                if (MinuteCtr != null && MinuteCtr.ItemContainerGenerator != null
                    && MinuteCtr.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    // As for hours, the index is the minute itself for every value from 0 to 59,
                    // and Minutes[m] holds minute m.
                    int dIndex = DTime.Minute - 1 < 0 ? 0 : DTime.Minute;
                    if (SelectedMinute != Minutes[dIndex])
                    {
                        SelectedMinute = Minutes[dIndex];
                        MinuteCtr.ScrollIntoView(SelectedMinute);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("TimeControlV2 Minute Exception：" + ex.Message, Comm.LogLevel.Error);
            }
        }

        private void Second_StatusChanged(object sender, EventArgs e)
        {
            try
            {
                if (SecondCtr != null && SecondCtr.ItemContainerGenerator != null
                    && SecondCtr.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    // As for hours, the index is the second itself for every value from 0 to 59,
                    // and Seconds[s] holds second s.
                    int dIndex = DTime.Second - 1 < 0 ? 0 : DTime.Second;
                    if (SelectedSecond != Seconds[dIndex])
                    {
                        SelectedSecond = Seconds[dIndex];
                        SecondCtr.ScrollIntoView(SelectedSecond);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("TimeControlV2 Second Exception：" + ex.Message, Comm.LogLevel.Error);
            }
        }

        /// <summary>
        /// Each part property calls GetWidget with the element name on every access; the result is
        /// not stored in a field here.
        /// </summary>
        protected Popup PopupCtr
        {
            get { return this.GetWidget<Popup>("PART_Popup"); }
        }

        protected Grid GridCtr
        {
            get { return this.GetWidget<Grid>("MainGrid"); }
        }

        protected ListBox YearCtr
        {
            get { return this.GetWidget<ListBox>("PART_Year"); }
        }

        protected ListBox MonthCtr
        {
            get { return this.GetWidget<ListBox>("PART_Month"); }
        }

        protected ListBox DayCtr
        {
            get { return this.GetWidget<ListBox>("PART_Day"); }
        }

        protected ListBox HourCtr
        {
            get { return this.GetWidget<ListBox>("PART_Hour"); }
        }

        protected ListBox MinuteCtr
        {
            get { return this.GetWidget<ListBox>("PART_Minute"); }
        }

        protected ListBox SecondCtr
        {
            get { return this.GetWidget<ListBox>("PART_Second"); }
        }


        /// <summary>
        /// Sets the time of day to 00:00:00 on the same date. The Selected entries are set and
        /// scrolled into view first, then DTime, whose callback refreshes DTimeDes and the ComboBox
        /// item. HourCtr, MinuteCtr and SecondCtr are dereferenced, so the template must be applied
        /// first.
        /// </summary>
        private void Min_Click(object sender, ExecutedRoutedEventArgs e)
        {
            SelectedHour = Hours[0];
            SelectedMinute = Minutes[0];
            SelectedSecond = Seconds[0];
            HourCtr.ScrollIntoView(SelectedHour);
            MinuteCtr.ScrollIntoView(SelectedMinute);
            SecondCtr.ScrollIntoView(SelectedSecond);
            // Building DTime from its date parts also drops any sub-second ticks.
            DTime = new DateTime(DTime.Year, DTime.Month, DTime.Day, 0, 0, 0);

        }
        /// <summary>
        /// Same as Min_Click, but uses the last entry of each list, 23, 59 and 59, and sets DTime
        /// to 23:59:59 on the same date.
        /// </summary>
        private void Max_Click(object sender, ExecutedRoutedEventArgs e)
        {
            SelectedHour = Hours[Hours.Count - 1];
            SelectedMinute = Minutes[Minutes.Count - 1];
            SelectedSecond = Seconds[Seconds.Count - 1];
            HourCtr.ScrollIntoView(SelectedHour);
            MinuteCtr.ScrollIntoView(SelectedMinute);
            SecondCtr.ScrollIntoView(SelectedSecond);
            DTime = new DateTime(DTime.Year, DTime.Month, DTime.Day, 23, 59, 59);
        }

        /// <summary>
        /// 注册控件属性
        /// </summary>
        public DateTime DTime
        {
            // Setting DTime through this wrapper runs the DTime callback whenever the new value
            // differs from the old one.
            get { return (DateTime)GetValue(DTimeProperty); }
            set { SetValue(DTimeProperty, value); }
        }

        public string DTimeDes
        {
            // Written by the callbacks. A value set here is replaced by the next DTime or Mode
            // change whose mode has a format case.
            get { return (string)GetValue(DTimeDesProperty); }
            set { SetValue(DTimeDesProperty, value); }
        }

        public TimeMode Mode
        {
            get { return (TimeMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        public TimeType TimeType
        {
            // Setting TimeType clears and refills the ComboBox Items. It must be set before DTime
            // changes, because the DTime callback indexes into those Items.
            get { return (TimeType)GetValue(TimeTypeProperty); }
            set { SetValue(TimeTypeProperty, value); }
        }

        public SolidColorBrush TimeForeground
        {
            get { return (SolidColorBrush)GetValue(TimeForegroundProperty); }
            set { SetValue(TimeForegroundProperty, value); }
        }

        /// <summary>
        /// Replacing a whole list through one of these setters leaves the Selected properties
        /// pointing at the old entries until the StatusChanged handlers run again.
        /// </summary>
        public ObservableCollection<TimeRecordV2> Years
        {
            get { return (ObservableCollection<TimeRecordV2>)GetValue(YearsProperty); }
            set { SetValue(YearsProperty, value); }
        }

        public ObservableCollection<TimeRecordV2> Months
        {
            get { return (ObservableCollection<TimeRecordV2>)GetValue(MonthsProperty); }
            set { SetValue(MonthsProperty, value); }
        }

        public ObservableCollection<TimeRecordV2> Days
        {
            get { return (ObservableCollection<TimeRecordV2>)GetValue(DaysProperty); }
            set { SetValue(DaysProperty, value); }
        }

        public ObservableCollection<TimeRecordV2> Hours
        {
            get { return (ObservableCollection<TimeRecordV2>)GetValue(HoursProperty); }
            set { SetValue(HoursProperty, value); }
        }

        public ObservableCollection<TimeRecordV2> Minutes
        {
            get { return (ObservableCollection<TimeRecordV2>)GetValue(MinutesProperty); }
            set { SetValue(MinutesProperty, value); }
        }

        public ObservableCollection<TimeRecordV2> Seconds
        {
            get { return (ObservableCollection<TimeRecordV2>)GetValue(SecondsProperty); }
            set { SetValue(SecondsProperty, value); }
        }

        /// <summary>
        /// Read by time_SelectionChanged for every part other than the one picked.
        /// Year_StatusChanged replaces it with the matching Years entry.
        /// </summary>
        public TimeRecordV2 SelectedYear
        {
            get { return (TimeRecordV2)GetValue(SelectedYearProperty); }
            set { SetValue(SelectedYearProperty, value); }
        }

        public TimeRecordV2 SelectedMonth
        {
            get { return (TimeRecordV2)GetValue(SelectedMonthProperty); }
            set { SetValue(SelectedMonthProperty, value); }
        }

        public TimeRecordV2 SelectedDay
        {
            get { return (TimeRecordV2)GetValue(SelectedDayProperty); }
            set { SetValue(SelectedDayProperty, value); }
        }

        public TimeRecordV2 SelectedHour
        {
            get { return (TimeRecordV2)GetValue(SelectedHourProperty); }
            set { SetValue(SelectedHourProperty, value); }
        }

        public TimeRecordV2 SelectedMinute
        {
            get { return (TimeRecordV2)GetValue(SelectedMinuteProperty); }
            set { SetValue(SelectedMinuteProperty, value); }
        }

        public TimeRecordV2 SelectedSecond
        {
            get { return (TimeRecordV2)GetValue(SelectedSecondProperty); }
            set { SetValue(SelectedSecondProperty, value); }
        }

        /// <summary>
        /// Set by the Mode callback; a value set here lasts until the next Mode change.
        /// </summary>
        public GridLength YearColumnWidth
        {
            get { return (GridLength)GetValue(YearColumnWidthProperty); }
            set { SetValue(YearColumnWidthProperty, value); }
        }

        public GridLength MonthColumnWidth
        {
            get { return (GridLength)GetValue(MonthColumnWidthProperty); }
            set { SetValue(MonthColumnWidthProperty, value); }
        }

        public GridLength DayColumnWidth
        {
            get { return (GridLength)GetValue(DayColumnWidthProperty); }
            set { SetValue(DayColumnWidthProperty, value); }
        }

        public GridLength HourColumnWidth
        {
            get { return (GridLength)GetValue(HourColumnWidthProperty); }
            set { SetValue(HourColumnWidthProperty, value); }
        }

        public GridLength MinuteColumnWidth
        {
            get { return (GridLength)GetValue(MinuteColumnWidthProperty); }
            set { SetValue(MinuteColumnWidthProperty, value); }
        }

        public GridLength SecondColumnWidth
        {
            get { return (GridLength)GetValue(SecondColumnWidthProperty); }
            set { SetValue(SecondColumnWidthProperty, value); }
        }
    }
}
