/*
 * Two combo boxes for picking parts of a date and time from number strings. YearComboBox lists the
 * years around the current one. TimeComboBox lists months, weekdays, days, hours, minutes or
 * seconds, depending on TimeType. Picking an item passes the string to TimeRecord.Set and rebuilds
 * DTime with that part replaced, while setting DTime from outside selects the matching item.
 * TimeComboBox needs TimeType set before DTime, since the DTime callback indexes into the items
 * that TimeType chooses.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace Selnetix.CustomControl
{
    public class YearComboBox : ComboBox
    {
        //当前年份
        public int Value { get; private set; }

        public DateTime DTime
        {
            get { return (DateTime)GetValue(DTimeProperty); }
            set { this.SetValue(DTimeProperty, value); }
        }

        /// <summary>
        /// The default is DateTime.Now, taken once when the property is registered, and the
        /// callback does not run for it. A new value selects its year string; a year outside the
        /// listed range leaves the selection unchanged.
        /// </summary>
        public static readonly DependencyProperty DTimeProperty = DependencyProperty.Register("DTime", typeof(DateTime), typeof(YearComboBox), new PropertyMetadata(DateTime.Now, new PropertyChangedCallback(delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            {
                DateTime curDateTime = (DateTime)e.NewValue;
                YearComboBox timeCom = o as YearComboBox;

                if (!DesignerProperties.GetIsInDesignMode(timeCom))
                {
                    var index = timeCom.Items.IndexOf(curDateTime.Year.ToString());

                    if (index != -1)
                    {
                        timeCom.SelectedItem = timeCom.Items[index];
                    }
                }
            }
        })));


        //当前控件的值
        public TimeRecord TimeRecord
        {
            get { return GetValue(TimeRecordProperty) as TimeRecord; }
            set { SetValue(TimeRecordProperty, value); }
        }

        /// <summary>
        /// The registered default is null; the constructor gives each instance its own record so
        /// that Set always has a target.
        /// </summary>
        public static readonly DependencyProperty TimeRecordProperty = DependencyProperty.Register("TimeRecord", typeof(TimeRecord), typeof(YearComboBox), new PropertyMetadata(null));

        public SolidColorBrush TimeForeground
        {
            get { return GetValue(TimeForegroundProperty) as SolidColorBrush; }
            set
            {
                SetValue(TimeForegroundProperty, value);
            }
        }

        /// <summary>
        /// The default brush is a single black instance shared by every control that doesn't set
        /// its own.
        /// </summary>
        public static readonly DependencyProperty TimeForegroundProperty = DependencyProperty.Register("TimeForeground", typeof(SolidColorBrush), typeof(YearComboBox), new PropertyMetadata(new SolidColorBrush(Colors.Black)));


        /// <summary>
        /// Lists 201 years as strings, from 100 before to 100 after the current year; with a
        /// current year Y, item 0 is Y-100 and item 100 is Y.
        /// </summary>
        public YearComboBox()
        {
            TimeRecord = new YearRecord("0000");
            int currentYear = DateTime.Now.Year;
            for (int i = currentYear - 100; i <= currentYear + 100; i++)
            {
                Items.Add(i.ToString());
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            int year = 0;
            string selectedStr = (string)SelectedItem;

            // Only strings longer than one character reach TimeRecord.Set, and every listed year
            // qualifies.
            if (selectedStr.Length > 1)
            {
                this.TimeRecord.Set(selectedStr);
            }

            if (int.TryParse(selectedStr, out year))
            {
                Value = year;
                // Keeps the month and time and clamps the day to the month's length in the new
                // year: day 29 of February moved to a non-leap year becomes 28.
                DTime = new DateTime(Value, DTime.Month, Math.Min(DTime.Day, DateTime.DaysInMonth(Value, DTime.Month)), DTime.Hour, DTime.Minute, DTime.Second);
            }
        }
    }

    public class TimeComboBox : ComboBox
    {
        //当前值
        public int Value { get; private set; }

        public TimeRecord TimeRecord
        {
            get { return GetValue(TimeRecordProperty) as TimeRecord; }
            set { SetValue(TimeRecordProperty, value); }
        }

        /// <summary>
        /// Default null; the constructor assigns a record to each instance.
        /// </summary>
        public static readonly DependencyProperty TimeRecordProperty = DependencyProperty.Register("TimeRecord", typeof(TimeRecord), typeof(TimeComboBox), new PropertyMetadata(null));

        public DateTime DTime
        {
            get { return (DateTime)GetValue(DTimeProperty); }
            set { this.SetValue(DTimeProperty, value); }
        }

        /// <summary>
        /// Selects the item matching the relevant part of the new value. Day mode first rebuilds
        /// the list to the month's length, for example 01 to 30 for a 30-day month, with day 15 at
        /// index 14.
        /// </summary>
        public static readonly DependencyProperty DTimeProperty = DependencyProperty.Register("DTime", typeof(DateTime), typeof(TimeComboBox), new PropertyMetadata(DateTime.Now, new PropertyChangedCallback(delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            {
                DateTime curDateTime = (DateTime)e.NewValue;
                TimeComboBox timeCom = o as TimeComboBox;

                if (!DesignerProperties.GetIsInDesignMode(timeCom))
                {
                    switch (timeCom.TimeType)
                    {
                        case TimeType.Day:
                            {
                                var count = DateTime.DaysInMonth(curDateTime.Year, curDateTime.Month);
                                timeCom.Items.Clear();
                                for (int i = 1; i <= count; i++)
                                {
                                    timeCom.Items.Add(i.ToString().PadLeft(2, '0'));
                                }

                                timeCom.SelectedItem = timeCom.Items[curDateTime.Day - 1];
                                break;
                            }
                        case TimeType.Month: timeCom.SelectedItem = timeCom.Items[curDateTime.Month - 1]; break;
                        // DayOfWeek counts Sunday as 0, while the list 01 to 07 starts at Monday:
                        // Monday (1) maps to index 0, and Sunday (0) gives -1 and so maps to index
                        // 6, shown as 07.
                        case TimeType.Week: timeCom.SelectedItem = timeCom.Items[(int)curDateTime.DayOfWeek - 1 == -1 ? 6 : (int)curDateTime.DayOfWeek - 1]; break;
                        // The hour, minute and second lists start at 00, so the value is the index
                        // directly.
                        case TimeType.Hour: timeCom.SelectedItem = timeCom.Items[curDateTime.Hour]; break;
                        case TimeType.Minute: timeCom.SelectedItem = timeCom.Items[curDateTime.Minute]; break;
                        case TimeType.Second: timeCom.SelectedItem = timeCom.Items[curDateTime.Second]; break;
                    }
                }
            }
        })));

        public TimeType TimeType
        {
            get { return (TimeType)GetValue(TimeTypeProperty); }
            set { this.SetValue(TimeTypeProperty, value); }
        }

        /// <summary>
        /// Refills the items for the new unit: 01 to 12 for months, 01 to 07 for weekdays, 00 to 23
        /// for hours, and 00 to 59 for minutes and seconds. Day and Unknown leave the list empty;
        /// Day items come from the DTime callback.
        /// </summary>
        public static readonly DependencyProperty TimeTypeProperty = DependencyProperty.Register("TimeType", typeof(TimeType), typeof(TimeComboBox), new PropertyMetadata(TimeType.Unknown, new PropertyChangedCallback(delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            {
                TimeComboBox timeCom = o as TimeComboBox;

                if (!DesignerProperties.GetIsInDesignMode(timeCom))
                {
                    timeCom.Items.Clear();

                    switch ((TimeType)(e.NewValue))
                    {
                        case TimeType.Month:
                            {
                                for (int i = 1; i <= 12; i++)
                                    timeCom.Items.Add(i.ToString().PadLeft(2, '0'));
                                break;
                            }
                        case TimeType.Week:
                            {
                                for (int i = 1; i <= 7; i++)
                                    timeCom.Items.Add(i.ToString().PadLeft(2, '0'));
                                break;
                            }
                        case TimeType.Hour:
                            {
                                for (int i = 0; i <= 23; i++)
                                    timeCom.Items.Add(i.ToString().PadLeft(2, '0'));
                                break;
                            }
                        case TimeType.Minute:
                        case TimeType.Second:
                            {
                                for (int i = 0; i <= 59; i++)
                                    timeCom.Items.Add(i.ToString().PadLeft(2, '0'));
                                break;
                            }
                    }
                }
            }
        })));

        public SolidColorBrush TimeForeground
        {
            get { return GetValue(TimeForegroundProperty) as SolidColorBrush; }
            set
            {
                SetValue(TimeForegroundProperty, value);
            }
        }

        public static readonly DependencyProperty TimeForegroundProperty = DependencyProperty.Register("TimeForeground", typeof(SolidColorBrush), typeof(TimeComboBox), new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        private int currentTick;
        public TimeComboBox()
        {
            TimeRecord = new TimeRecord("00");
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem != null)
            {
                int time = 0;
                string tempselectedStr = (string)SelectedItem;

                if (tempselectedStr.Length > 1)
                {
                    this.TimeRecord.Set(tempselectedStr);
                }

                // A Week choice leaves DTime untouched; every other unit replaces only its own
                // part of DTime.
                if (int.TryParse(tempselectedStr, out time))
                {
                    Value = time;
                    switch (TimeType)
                    {
                        case TimeType.Week: break;
                        // Moving to a shorter month clamps the day: day 31 with 04 selected gives
                        // day 30.
                        case TimeType.Month: DTime = new DateTime(DTime.Year, Value, Math.Min(DTime.Day, DateTime.DaysInMonth(DTime.Year, Value)), DTime.Hour, DTime.Minute, DTime.Second); break;
                        // Day values come from a list built for DTime's month when DTime was last
                        // set, so they fit that month.
                        case TimeType.Day: DTime = new DateTime(DTime.Year, DTime.Month, Value, DTime.Hour, DTime.Minute, DTime.Second); break;
                        case TimeType.Hour: DTime = new DateTime(DTime.Year, DTime.Month, DTime.Day, Value, DTime.Minute, DTime.Second); break;
                        case TimeType.Minute: DTime = new DateTime(DTime.Year, DTime.Month, DTime.Day, DTime.Hour, Value, DTime.Second); break;
                        case TimeType.Second: DTime = new DateTime(DTime.Year, DTime.Month, DTime.Day, DTime.Hour, DTime.Minute, Value); break;
                    }
                }
            }
        }
    }
}
