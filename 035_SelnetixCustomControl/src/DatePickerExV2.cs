/*
 * Shows one month as a grid of selectable day cells inside a combo box template and keeps DTime
 * and its text form DTimeDes in step with the selected cell. When the template is applied, one
 * RadioButtonDay is created per cell of the PART_Panel grid, indexed row-major in DayDic, and
 * wired so that checking it writes its day into DTime. A DTime change from a cell, the
 * previous/next month commands or the today command reruns Init once the control is initialized.
 * Init refills every cell, checks the one matching DTime's date and rewrites DTimeDes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using Selnetix.Language;

namespace Selnetix.CustomControl
{
    //TemplatePart
    //It is the functional code for that part that; hence, if this TemplatePart does not exist in lookless control, errors will be thrown.
    [TemplatePart(Name = "PART_Panel", Type = typeof(Grid)),
     TemplatePart(Name = "PART_Preview", Type = typeof(PathButton)),
     TemplatePart(Name = "PART_Next", Type = typeof(PathButton))]

    /// <summary>
    /// 日期选择控件
    /// </summary>
    public class DatePickerExV2 : ComboBox
    {
        public DatePickerExV2()
        {
            // The three bindings connect the template's month and today commands to handlers that
            // only assign DTime; the change callback does the redrawing.
            this.CommandBindings.Add(new CommandBinding(PreviewCommand, Preview_Click));
            this.CommandBindings.Add(new CommandBinding(NextCommand, Next_Click));
            this.CommandBindings.Add(new CommandBinding(TodayCommand, Today_Click));
        }

        #region Template
        protected PathButton PreviewBtn
        {
            get
            {
                return CommHelper.GetWidget<PathButton>(this, "PART_Preview");
            }
        }

        protected PathButton NextBtn
        {
            get
            {
                return CommHelper.GetWidget<PathButton>(this, "PART_Next");
            }
        }

        /// <summary>
        /// 面板
        /// </summary>
        protected Grid Panel
        {
            get
            {
                return CommHelper.GetWidget<Grid>(this, "PART_Panel");
            }
        }
        #endregion

        #region Click

        /// <summary>
        /// 上一月
        /// </summary>
        public static RoutedUICommand PreviewCommand = new RoutedUICommand("上一月", "PreviewCommand", typeof(DatePickerExV2));
       
        /// <summary>
        /// 上一月-Click
        /// </summary>
        private void Preview_Click(object sender, ExecutedRoutedEventArgs e)
        {
            // AddMonths clamps the day to the target month's length, so the 31st stepped back into
            // a 30-day month becomes the 30th.
            this.DTime = this.DTime.AddMonths(-1);
        }

        /// <summary>
        /// 下一月
        /// </summary>
        public static RoutedUICommand NextCommand = new RoutedUICommand("上一月", "NextCommand", typeof(DatePickerExV2));
       
        /// <summary>
        /// 下一月-Click
        /// </summary>
        private void Next_Click(object sender, ExecutedRoutedEventArgs e)
        {
            this.DTime = this.DTime.AddMonths(1);
        }

        /// <summary>
        /// 前往今天
        /// </summary>
        public static RoutedUICommand TodayCommand = new RoutedUICommand(LanguageManager.GetString(CommKey.Comm_Key1410), "TodayCommand", typeof(DatePickerExV2));
       
        /// <summary>
        /// 前往今天-Click
        /// </summary>
        private void Today_Click(object sender, ExecutedRoutedEventArgs e)
        {
            // This takes the full current time, including hours and seconds, which DTimeDes shows
            // when DisplayMinutesAndSeconds is true.
            this.DTime = DateTime.Now;
        }
        #endregion


        #region 属性

        /// <summary>
        /// 作为日期与控件的匹配
        /// </summary>
        public Dictionary<int, RadioButtonDay> DayDic { get; private set; }

        /// <summary>
        /// 传到子页面的日期
        /// </summary>
        public DateTime DTime
        {
            get
            {
                return (DateTime)this.GetValue(DTimeProperty);
            }
            set
            {
                this.SetValue(DTimeProperty, value);
            }
        }
        /// <summary>
        /// 传到子页面的日期
        /// </summary>
        public static readonly DependencyProperty DTimeProperty =
            DependencyProperty.Register("DTime", typeof(DateTime), typeof(DatePickerExV2), new PropertyMetadata(DateTime.Now, (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
                {
                    // The IsInitialized check skips Init while the control is still being
                    // initialized, such as while XAML attributes are applied; OnApplyTemplate
                    // calls Init itself once the cells exist.
                    DatePickerExV2 tempThis = o as DatePickerExV2;

                    if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(tempThis) && tempThis.IsInitialized)
                    {
                        tempThis.Init();
                    }
                })
                );

        /// <summary>
        /// 描述Label事件
        /// </summary>
        public string DTimeDes
        {
            get
            {
                return (string)this.GetValue(DTimeDesProperty);
            }
            set
            {
                this.SetValue(DTimeDesProperty, value);
            }
        }
        /// <summary>
        /// 描述Label事件
        /// </summary>
        public static readonly DependencyProperty DTimeDesProperty =
            DependencyProperty.Register("DTimeDes", typeof(string), typeof(DatePickerExV2), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 是否允许重复
        /// </summary>
        public bool IsMultiple
        {
            get
            {
                return (bool)this.GetValue(IsMultipleProperty);
            }
            set
            {
                this.SetValue(IsMultipleProperty, value);
            }
        }
        /// <summary>
        /// 是否允许重复
        /// </summary>
        public static readonly DependencyProperty IsMultipleProperty =
            DependencyProperty.Register("IsMultiple", typeof(bool), typeof(DatePickerExV2), new PropertyMetadata(false));

        /// <summary>
        /// 背景图标
        /// </summary>
        public string BackgroundImg
        {
            get
            {
                return (string)this.GetValue(BackgroundImgProperty);
            }
            set
            {
                this.SetValue(BackgroundImgProperty, value);
            }
        }
        /// <summary>
        /// 背景图标
        /// </summary>
        public static readonly DependencyProperty BackgroundImgProperty =
            DependencyProperty.Register("BackgroundImg", typeof(string), typeof(DatePickerExV2), new PropertyMetadata("icon_calendar_background"));

        /// <summary>
        /// 显示分种和秒
        /// </summary>
        public bool DisplayMinutesAndSeconds
        {
            get
            {
                return (bool)this.GetValue(DisplayMinutesAndSecondsProperty);
            }
            set
            {
                this.SetValue(DisplayMinutesAndSecondsProperty, value);
            }
        }
        /// <summary>
        /// 显示分种和秒
        /// </summary>
        public static readonly DependencyProperty DisplayMinutesAndSecondsProperty =
            DependencyProperty.Register("DisplayMinutesAndSeconds", typeof(bool), typeof(DatePickerExV2), new PropertyMetadata(true));

        #endregion

        #region 初始化
        public override void OnApplyTemplate()
        {
            //Before binding events, it is necessary to invoke the OnApplyTemplate() method of the base class to make sure that the template is
            //already applied.
            base.OnApplyTemplate();

            // OnApplyTemplate runs again when a new template is applied; DayDic is recreated each
            // time and its cells go into the panel of the current template.
            this.DayDic = new Dictionary<int, RadioButtonDay>();
            if (null != this.Panel)
            {
                // Indices run row-major, m * columnCount + n, and Init reads DayDic in that same
                // order, so the grid's row and column counts must stay fixed afterwards.
                int key = 0;

                int rowCount = this.Panel.RowDefinitions.Count;
                int columnCount = this.Panel.ColumnDefinitions.Count;
                for (int m = 0; m < rowCount; m++)
                {
                    for (int n = 0; n < columnCount; n++)
                    {
                        RadioButtonDay radioButtonDay = new RadioButtonDay();
                        radioButtonDay.Key = key;
                        // The handler is attached before the first Init, so the cell that Init
                        // checks for DTime's date already raises it.
                        radioButtonDay.Checked += m_RadioButtonDay_Checked;
                        this.DayDic.Add(key, radioButtonDay);
                        Grid.SetRow(radioButtonDay, m);
                        Grid.SetColumn(radioButtonDay, n);
                        // Every cell shares this panel as its parent, so as radio buttons they
                        // form one group, and checking one cell unchecks the others.
                        this.Panel.Children.Add(radioButtonDay);

                        key++;
                    }
                }
                this.Init();
            }
        }

        /// <summary>
        /// Refills every cell for DTime's month with Monday in the first column of a seven-column
        /// grid. Leading first-row cells show the previous month and trailing cells the next; both
        /// are disabled. At the end, DTimeDes is rewritten from DTime.
        /// </summary>
        private void Init()
        {
            if (null != this.Panel && !DesignerProperties.GetIsInDesignMode(this))
            {
                int key = 0;//RadioButton的key
                bool nextMonth = false;//表示转到了下一月的起始

                //取得第一天是星期几
                var week = new DateTime(this.DTime.Year, this.DTime.Month, 1).DayOfWeek;
                //如果第一天不是星期天,在日期控件中向前移
                int weekAhead = 0;
                // DayOfWeek numbers Sunday as 0, so Tuesday through Saturday give 1 to 5 leading
                // cells. Sunday gives 6, and Monday gives a full row of 7, which pushes day 1 into
                // the second row.
                if (week == DayOfWeek.Monday)
                    weekAhead = 7;
                else if (week == DayOfWeek.Sunday)
                    weekAhead = 6;
                else
                    weekAhead = (int)week - 1;

                //上个月份中的天数
                int lastDay = DateTime.DaysInMonth(this.DTime.AddMonths(-1).Year, this.DTime.AddMonths(-1).Month);
                //DateTime.Month一个月一共有多少天
                int allDay = DateTime.DaysInMonth(this.DTime.Year, this.DTime.Month);

                int rowCount = this.Panel.RowDefinitions.Count;
                int columnCount = this.Panel.ColumnDefinitions.Count;
                RadioButtonDay radioButtonDay;

                //Grid里放置的时间
                int setDay = 1;
                // For example, with a 31-day previous month and a month starting on Monday,
                // weekAhead is 7, so this starts at 25 and the first row shows 25 through 31.
                int previewSetDay = lastDay - weekAhead + 1;
                string strDateHoliday, str24Day, strChineseCalendarHoliday;
                DateTime day;
                ChineseCalendarHelperV2 cal;
                for (int m = 0; m < rowCount; m++)
                {
                    for (int n = 0; n < columnCount; n++)
                    {
                        // The cell right after the current month's last day restarts at 1, and
                        // from there every cell is a disabled next-month day.
                        if (setDay > allDay)
                        {
                            setDay = 1;
                            nextMonth = true;
                        }

                        radioButtonDay = this.DayDic[key];
                        radioButtonDay = this.DayDic[key];
                        
                        //每天
                        radioButtonDay.Day = setDay;

                        radioButtonDay.IsFestival = false;

                        //设置是否可以操作
                        radioButtonDay.IsEnabled = true;
                        if (nextMonth == false)//表示是本月
                        {
                            day = new DateTime(this.DTime.Year, this.DTime.Month, setDay);
                            radioButtonDay.Festival = ChineseCalendarHelper.GetDay(new DateTime(this.DTime.Year, this.DTime.Month, setDay));

                        }
                        else//表示是下月
                        {
                            day = new DateTime(this.DTime.AddMonths(1).Year, this.DTime.AddMonths(1).Month, setDay);
                            radioButtonDay.Festival = ChineseCalendarHelper.GetDay(day);

                            radioButtonDay.IsEnabled = false;
                        }
                        // Only in the first row can previewSetDay still be at or below lastDay.
                        // While it is, the cell shows that previous-month day and setDay does not
                        // advance; after that, setDay advances once per cell.
                        if (m == 0)
                        {
                            if (previewSetDay <= lastDay)
                            {
                                radioButtonDay.Day = previewSetDay;

                                day = this.DTime.AddMonths(-1);
                                day = new DateTime(day.Year, day.Month, previewSetDay);
                                radioButtonDay.Festival = ChineseCalendarHelper.GetDay(day);

                                radioButtonDay.IsEnabled = false;
                            }
                            else { setDay++; }
                        }
                        else { setDay++; }

                        // The calendar names are looked up for the date this cell actually shows,
                        // including previous- and next-month cells.
                        cal = new ChineseCalendarHelperV2(day);
                        strDateHoliday = cal.DateHoliday;
                        str24Day = cal.ChineseTwentyFourDay;
                        strChineseCalendarHoliday = cal.ChineseCalendarHoliday;

                        // Only the cell whose shown date equals DTime's date is checked; cells of
                        // other months never match, because DTime lies in the current month.
                        // Checking it raises the Checked handler, which rebuilds DTime from this
                        // cell's Day and DTime's own year, month, hour, minute and second.
                        radioButtonDay.IsChecked = (day.Date == this.DTime.Date) ? true : false;
                        // Later non-blank names overwrite earlier ones, so ChineseCalendarHoliday
                        // takes precedence over ChineseTwentyFourDay, which takes precedence over
                        // DateHoliday.
                        if (!string.IsNullOrWhiteSpace(strDateHoliday))
                        {
                            //显示节日注解为true
                            radioButtonDay.IsFestival = true;
                            //显示节日注解为节1、2
                            radioButtonDay.Festival = strDateHoliday;
                        }
                        if (!string.IsNullOrWhiteSpace(str24Day))
                        {
                            //显示节日注解为true
                            radioButtonDay.IsFestival = true;
                            //显示节日注解为节1、2
                            radioButtonDay.Festival = str24Day;
                        }
                        if (!string.IsNullOrWhiteSpace(strChineseCalendarHoliday))
                        {
                            //显示节日注解为true
                            radioButtonDay.IsFestival = true;
                            //显示节日注解为节1、2
                            radioButtonDay.Festival = strChineseCalendarHoliday;
                        }

                        key++;
                        previewSetDay++;
                    }
                }

                // Both patterns give a four-digit year and two-digit month and day; the longer one
                // adds a 24-hour time, and its ':' is the current culture's time separator.
                if (this.DisplayMinutesAndSeconds)
                {
                    this.DTimeDes = this.DTime.ToString("yyyy-MM-dd HH:mm:ss");
                }
                else
                {
                    this.DTimeDes = this.DTime.ToString("yyyy-MM-dd");
                }
            }
        }

        private void m_RadioButtonDay_Checked(object sender, RoutedEventArgs e)
        {
            RadioButtonDay radioButtonDay = sender as RadioButtonDay;
            // Only the cell's Day is taken, so the result always lies in DTime's current month;
            // previous- and next-month cells are disabled, so a user click cannot check them.
            // Fractional seconds are dropped, and the new value reruns Init through the DTime
            // callback.
            this.DTime = new DateTime(this.DTime.Year, this.DTime.Month, radioButtonDay.Day, this.DTime.Hour, this.DTime.Minute, this.DTime.Second);
        }
        #endregion
    }
}
