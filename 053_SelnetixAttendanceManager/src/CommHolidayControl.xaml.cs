/*
 * Shows a whole year as month records and colours each day by the common holiday that covers it.
 * Query is the single loading path: the query button and the close of the management dialog both
 * call it. On the first run it builds the twelve month records. On later runs it resets the day
 * marks it already has. It then clears CommHolidayList, refills it from the CommHoliday table in
 * the Cmd0x0008 callback, and applies each holiday's HolidayID and Brush to the matching days.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// CommHolidayControl.xaml 的交互逻辑
    /// </summary>
    public partial class CommHolidayControl : UserControl, IAttendanceModuleControl
    {
        /// <summary>
        /// Both lists are registered as dependency properties so the XAML can bind to them; the
        /// constructor gives each one an empty collection.
        /// </summary>
        public static readonly DependencyProperty MonthRecordListProperty =
            DependencyProperty.Register("MonthRecordList", typeof(ObservableCollection<MonthRecord>), typeof(CommHolidayControl), new PropertyMetadata(null));
        public static readonly DependencyProperty CommHolidayListProperty =
            DependencyProperty.Register("CommHolidayList", typeof(ObservableCollection<CommHoliday>), typeof(CommHolidayControl), new PropertyMetadata(null));

        public ObservableCollection<MonthRecord> MonthRecordList
        {
            get { return (ObservableCollection<MonthRecord>)this.GetValue(MonthRecordListProperty); }
            set { this.SetValue(MonthRecordListProperty, value); }
        }
        public ObservableCollection<CommHoliday> CommHolidayList
        {
            get { return (ObservableCollection<CommHoliday>)this.GetValue(CommHolidayListProperty); }
            set { this.SetValue(CommHolidayListProperty, value); }
        }

        /// <summary>
        /// Creating the collections here means Query can call Clear, Count and Add on them without
        /// checking for null.
        /// </summary>
        public CommHolidayControl()
        {
            this.InitializeComponent();

            this.MonthRecordList = new ObservableCollection<MonthRecord>();
            this.CommHolidayList = new ObservableCollection<CommHoliday>();
        }

        private void btnManage_Click(object sender, RoutedEventArgs e)
        {
            // The result of the dialog is ignored; the calendar is queried again on every close,
            // whether or not anything was changed.
            CommHolidayManagerDialog dialog = new CommHolidayManagerDialog();
            dialog.ShowDialog(
                (dialogResult) =>
                {
                    this.Query();
                });
        }
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            this.Query();
        }

        #region IAttendanceModuleControl
        public AttendanceModuleType CurrentModuleType
        {
            get { return AttendanceModuleType.CommHoliday; }
        }
        public void Init()
        {
        }
        public void Dispose()
        {
        }
        #endregion
        /// <summary>
        /// Rebuilds the holiday list and the day colours. The month records are created only once
        /// and reused afterwards, so any bindings to them keep pointing at the same objects.
        /// </summary>
        private void Query()
        {
            this.CommHolidayList.Clear();

            // An empty MonthRecordList means this is the first query, so the months for the
            // current year are generated.
            if (this.MonthRecordList.Count == 0)
            {
                // 生成1至12月
                DateTime yearFirstMonth = new DateTime(DateTime.Now.Year, 1, 1);
                DateTime yearEndMonth = new DateTime(DateTime.Now.Year, 12, 31);
                // The loop steps from 1 January by whole months while the date is on or before 31
                // December. For example, 1 December passes the test and the next step, 1 January
                // of the next year, ends the loop, which gives exactly twelve months.
                for (DateTime dt = yearFirstMonth; dt <= yearEndMonth; dt = dt.AddMonths(1))
                {
                    MonthRecord v = new MonthRecord();
                    v.DTime = dt;

                    int days = DateTime.DaysInMonth(dt.Year, dt.Month);
                    // Only day keys that exist in the month get a HolidayTime. In a non-leap
                    // February, days is 28, so keys 29 to 31 keep their DTime unset, and the
                    // lookup below skips them.
                    v.Days.ForEach( d =>
                    {
                        if (d.Key <= days)
                        {
                            d.DTime = new HolidayTime(dt.Month, d.Key);
                        }
                    });

                    this.MonthRecordList.Add(v);
                }
            }
            else
            {
                // When the months already exist, every day is reset to no holiday and a black
                // brush, so marks from the previous query do not carry over.
                foreach (var monthRecord in this.MonthRecordList)
                {
                    foreach (DayRecordV2 day in monthRecord.Days)
                    {
                        day.HolidayID = 0;
                        day.DayBrush = Brushes.Black;
                    }
                }
            }
            
            {
                string sql = string.Format("SELECT * FROM CommHoliday");
                // The day marking runs inside the callback because it needs the rows returned for
                // the SQL text.
                YKTCmdHelper.Cmd0x0008((dataTable) =>
                {
                    foreach (System.Data.DataRow row in dataTable.Rows)
                    {
                        // Rows that FillObject turns into null are skipped.
                        CommHoliday holiday = CommHoliday.FillObject(row);
                        if (holiday != null)
                        {
                            this.CommHolidayList.Add(holiday);
                        }
                    }

                    // Maps each date to the holiday that covers it. When two holidays share a
                    // date, the one earlier in CommHolidayList keeps it, because later entries are
                    // not added. Matching depends on how HolidayTime compares for equality as a
                    // dictionary key.
                    Dictionary<HolidayTime, CommHoliday> cache = new Dictionary<HolidayTime, CommHoliday>();

                    if (this.CommHolidayList != null)
                    {
                        foreach (CommHoliday holiday in this.CommHolidayList)
                        {
                            foreach (HolidayTime v in holiday.DateList)
                            {
                                if (!cache.ContainsKey(v))
                                {
                                    cache.Add(v, holiday);
                                }
                            }
                        }
                    }

                    if (cache.Count > 0)
                    {
                        foreach (MonthRecord monthRecord in this.MonthRecordList)
                        {
                            foreach (DayRecordV2 day in monthRecord.Days)
                            {
                                // Days with no DTime, or a DTime missing from the cache, are set
                                // back to HolidayID 0 with a black brush.
                                if (day.DTime != null && cache.ContainsKey(day.DTime))
                                {
                                    CommHoliday currentHoliday = cache[day.DTime];
                                    day.HolidayID = currentHoliday.ID;
                                    day.DayBrush = currentHoliday.Brush;
                                }
                                else
                                {
                                    day.HolidayID = 0;
                                    day.DayBrush = Brushes.Black;
                                }
                            }
                        }
                    }

                }, sql);
            }
        }
    }
}
