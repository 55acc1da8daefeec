/*
 * Shows one month as a grid of day cells inside a combo box template, with leading cells from the
 * previous month and trailing cells from the next. The Loaded handler fills the template's
 * PART_Panel grid with one RadioButtonDay per grid cell and stores each in DayDic under its
 * row-major index. Init then walks the same indices to give each cell its day number, enabled
 * state and festival text. Any change to DTime, direct or through the previous/next month
 * commands, reruns Init through the property's change callback, so the grid follows DTime's month.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;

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
    public class DatePickerEx : ComboBox
    {
        /// <summary>
        /// Binds the month commands on this control, so a command raised from inside its template
        /// runs Preview_Click or Next_Click; the day cells are added later, in the Loaded handler.
        /// </summary>
        public DatePickerEx()
        {
            this.CommandBindings.Add(new CommandBinding(PreviewCommand, Preview_Click));
            this.CommandBindings.Add(new CommandBinding(NextCommand, Next_Click));
            this.Loaded += DatePickerEx_Loaded;
        }

        private void DatePickerEx_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first keeps this build to one run, so a later Loaded event, such as
            // after the control moves to a new parent, does not add a second set of cells to the
            // panel.
            this.Loaded -= DatePickerEx_Loaded;
            this.DayDic = new Dictionary<int, RadioButtonDay>();
            // Without the panel part, no cells are created and Init is not called here, so DayDic
            // stays empty.
            if (null != this.Panel)
            {
                // key counts cells in row-major order, so the cell at row m and column n gets m *
                // columnCount + n; with seven columns, the first cell of the second row is 7. Init
                // reads DayDic in the same order, so the grid's row and column counts must not
                // change after this loop.
                int key = 0;

                int rowCount = this.Panel.RowDefinitions.Count;
                int columnCount = this.Panel.ColumnDefinitions.Count;
                for (int m = 0; m < rowCount; m++)
                {
                    for (int n = 0; n < columnCount; n++)
                    {
                        RadioButtonDay radioButtonDate = new RadioButtonDay();
                        radioButtonDate.Key = key;
                        this.DayDic.Add(key, radioButtonDate);
                        Grid.SetRow(radioButtonDate, m);
                        Grid.SetColumn(radioButtonDate, n);
                        this.Panel.Children.Add(radioButtonDate);

                        key++;
                    }
                }
                this.Init();
            }

        }

        #region Template

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        #region Custom

        /// <summary>
        /// 上一月
        /// </summary>
        protected PathButton PreviewBtn
        {
            get
            {
                //利用Helper得到相应的控件
                return CommHelper.GetWidget<PathButton>(this, "PART_Preview");
            }
        }

        /// <summary>
        /// 下一月
        /// </summary>
        protected PathButton NextBtn
        {
            get
            {
                //利用Helper得到相应的控件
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
                //利用Helper得到相应的控件
                return CommHelper.GetWidget<Grid>(this, "PART_Panel");
            }
        }
        #endregion

        /// <summary>
        /// 上一月
        /// </summary>
        public static RoutedUICommand PreviewCommand = new RoutedUICommand("上一月", "PreviewCommand", typeof(DatePickerEx));
       
        /// <summary>
        /// 上一月-Click
        /// </summary>
        private void Preview_Click(object sender, ExecutedRoutedEventArgs e)
        {
            // AddMonths keeps the day of the month where it can and otherwise clamps it to the
            // target month's last day, so stepping back from the 31st into a 30-day month lands on
            // the 30th. The DTime change callback then redraws the grid.
            this.DTime = this.DTime.AddMonths(-1);
        }

        /// <summary>
        /// 下一月
        /// </summary>
        public static RoutedUICommand NextCommand = new RoutedUICommand("上一月", "NextCommand", typeof(DatePickerEx));
       
        /// <summary>
        /// 下一月-Click
        /// </summary>
        private void Next_Click(object sender, ExecutedRoutedEventArgs e)
        {
            this.DTime = this.DTime.AddMonths(1);
        }
        #endregion


        #region 属性
       
        /// <summary>
        /// 包含日期控件控件的集合
        /// </summary>
        public Dictionary<int, RadioButtonDay> DayDic { get; private set; }

        /// <summary>
        /// 当前用户当前选择日期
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
            DependencyProperty.Register("DTime", typeof(DateTime), typeof(DatePickerEx), new PropertyMetadata(DateTime.Now, (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
                {
                    // Every change to DTime reruns Init, even one that stays inside the same
                    // month, so the whole grid is refilled each time.
                    DatePickerEx tempThis = o as DatePickerEx;

                    //Verify in design mode
                    if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(tempThis))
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
            DependencyProperty.Register("DTimeDes", typeof(string), typeof(DatePickerEx), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 判断是否允许重复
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
        /// 判断是否允许重复
        /// </summary>
        public static readonly DependencyProperty IsMultipleProperty =
            DependencyProperty.Register("IsMultiple", typeof(bool), typeof(DatePickerEx), new PropertyMetadata(false));
        #endregion

        #region 初始化
        /// <summary>
        /// With seven columns, Monday falls in the first column. First-row cells before day 1 show
        /// the previous month's last days, then the current month runs from 1 to its length, and
        /// the cells after that restart at 1 for the next month. Only current-month cells stay
        /// enabled.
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
                // weekAhead is how many previous-month cells come before day 1. DayOfWeek numbers
                // Sunday as 0, so Tuesday through Saturday give 1 to 5, and Sunday gets 6, which
                // puts day 1 in the seventh column. A month starting on Monday gets 7, so the
                // whole first row holds previous-month days.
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

                //Grid里放置的时间
                int setDay = 1;
                // This is the first previous-month day shown. For example, with a 30-day previous
                // month and a month starting on Wednesday, weekAhead is 2, so this starts at 29
                // and the first row reads 29, 30, 1.
                int previewSetDay = lastDay - weekAhead + 1;
                RadioButtonDay radioButtonDay;
                DateTime day;
                ChineseCalendarHelperV2 cal;
                string strDateHoliday, str24Day, strChineseCalendarHoliday;

                for (int m = 0; m < rowCount; m++)
                {
                    for (int n = 0; n < columnCount; n++)
                    {
                        // The check runs before the cell is filled, so the cell right after the
                        // current month's last day shows 1, and every later cell belongs to the
                        // next month.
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
                        // The current-month date is computed even for leading first-row cells,
                        // where setDay is still 1; the first-row branch below replaces their day,
                        // date and Festival.
                        if (nextMonth == false)//表示本月
                        {
                            //节日
                            day = new DateTime(this.DTime.Year, this.DTime.Month, setDay);
                            radioButtonDay.Festival = ChineseCalendarHelper.GetDay(new DateTime(this.DTime.Year, this.DTime.Month, setDay));

                        }
                        else//表示下月
                        {
                            day = new DateTime(this.DTime.AddMonths(1).Year, this.DTime.AddMonths(1).Month, setDay);
                            radioButtonDay.Festival = ChineseCalendarHelper.GetDay(day);

                            radioButtonDay.IsEnabled = false;
                        }
                        // previewSetDay grows by one per cell but is only compared in the first
                        // row. In the 30-day example, the first two cells take 29 and 30 and stay
                        // disabled without advancing setDay. From the third cell, previewSetDay is
                        // 31, past lastDay, so setDay advances from then on.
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

                        // day now holds the date this cell actually shows, whatever its month, so
                        // the names below are looked up for that date.
                        cal = new ChineseCalendarHelperV2(day);
                        strDateHoliday = cal.DateHoliday;
                        str24Day = cal.ChineseTwentyFourDay;
                        strChineseCalendarHoliday = cal.ChineseCalendarHoliday;

                        // Each non-blank name overwrites Festival in turn, so a
                        // ChineseCalendarHoliday name wins over a ChineseTwentyFourDay name, which
                        // wins over a DateHoliday name. If all three are blank, the GetDay text
                        // stays and IsFestival stays false.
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

                        // Both counters advance for every cell, which keeps key aligned with the
                        // indices given out when the cells were built.
                        key++;
                        previewSetDay++;
                    }
                }
            }
        }
        #endregion
    }
}
