/*
 * Shows one month as a grid of DayControl cells, each holding the date it displays, and lets
 * callers attach a class ID and a brush to dates. The Loaded handler fills the template's
 * PART_Panel grid with one DayControl per cell, kept in DayList in row-major order. Init gives
 * each cell a date from the previous, current or next month and enables only current-month cells.
 * DTime changes, direct or through the month commands, rerun Init, and BindClassesID finds cells
 * by date through DayDic, which is rebuilt from DayList on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

namespace Selnetix.CustomControl
{
    //TemplatePart
    //It is the functional code for that part that; hence, if this TemplatePart does not exist in lookless control, errors will be thrown.
    [TemplatePart(Name = "PART_Preview", Type = typeof(PathButton)),
     TemplatePart(Name = "PART_Next", Type = typeof(PathButton)),
     TemplatePart(Name = "PART_Panel", Type = typeof(Grid))]

    /// <summary>
    /// 日期选择控件
    /// </summary>
    public class DatePickerExV3 : System.Windows.Controls.Control
    {
        #region 构造函数
        public DatePickerExV3()
        {
            // DayList is created before anything can set DTime, so Init and DayDic always find a
            // list.
            DayList = new List<DayControl>();
            this.CommandBindings.Add(new CommandBinding(PreviewCommand, Preview_Click));
            this.CommandBindings.Add(new CommandBinding(NextCommand, Next_Click));
            this.Loaded += DatePickerExV3_Loaded;
        }
        /// <summary>
        /// Chaining to the parameterless constructor makes DayList and the command bindings exist
        /// before setting DTime triggers the change callback.
        /// </summary>
        public DatePickerExV3(DateTime dtime) : this()
        {
            this.DTime = dtime;
        }
        #endregion

        #region 加载事件
        private void DatePickerExV3_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing keeps a later Loaded event from adding a second set of cells to the
            // panel and DayList.
            this.Loaded -= DatePickerExV3_Loaded;

            // The panel is read here without a null check, so the template must provide PART_Panel
            // by the time the control loads.
            int rowCount = this.Panel.RowDefinitions.Count;
            int columnCount = this.Panel.ColumnDefinitions.Count;
            for (int m = 0; m < rowCount; m++)
            {
                for (int n = 0; n < columnCount; n++)
                {
                    DayControl radioButtonDate = new DayControl();
                    this.DayList.Add(radioButtonDate);
                    Grid.SetRow(radioButtonDate, m);
                    Grid.SetColumn(radioButtonDate, n);
                    this.Panel.Children.Add(radioButtonDate);
                }
            }
            this.Init();
        }
        #endregion

        
        #region Template

        /// <summary>
        /// The body is empty; the cells are created in the Loaded handler instead.
        /// </summary>
        public override void OnApplyTemplate()
        {
        }

        /// <summary>
        /// 上一月
        /// </summary>
        protected PathButton PreviewBtn
        {
            get
            {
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
                return CommHelper.GetWidget<PathButton>(this, "PART_Next");
            }
        }

        protected Grid Panel
        {
            get
            {
                return CommHelper.GetWidget<Grid>(this, "PART_Panel");
            }
        }
        #endregion

        #region  Click

        /// <summary>
        /// 上一月
        /// </summary>
        public static RoutedUICommand PreviewCommand = new RoutedUICommand("上一月", "PreviewCommand", typeof(DatePickerExV3));
       
        /// <summary>
        /// 上一月-Click
        /// </summary>
        private void Preview_Click(object sender, ExecutedRoutedEventArgs e)
        {
            // AddMonths clamps the day to the target month's length, and the DTime callback then
            // refills the grid.
            this.DTime = this.DTime.AddMonths(-1);
        }

        /// <summary>
        /// 下一月
        /// </summary>
        public static RoutedUICommand NextCommand = new RoutedUICommand("上一月", "NextCommand", typeof(DatePickerExV3));
       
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
        public List<DayControl> DayList { get; private set; }

        /// <summary>
        /// 作为日期与控件的匹配
        /// </summary>
        public Dictionary<DateTime, DayControl> DayDic
        {
            get
            {
                if (null != DayList)
                {
                    // Each read builds a new dictionary keyed by every cell's DTime. The cells are
                    // the same objects as in DayList, so setting their properties through it
                    // changes the grid. ToDictionary throws if two cells hold the same date.
                    return DayList.ToDictionary(c => c.DTime, c => c);
                }
                return null;
            }
        }
      
       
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
            DependencyProperty.Register("DTime", typeof(DateTime), typeof(DatePickerExV3), new PropertyMetadata(DateTime.Now, (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
                {
                    // Any DTime change, including one within the same month, reruns Init for the
                    // whole grid.
                    DatePickerExV3 tempThis = o as DatePickerExV3;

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
            DependencyProperty.Register("DTimeDes", typeof(string), typeof(DatePickerExV3), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 是否允许多选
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
        /// 是否允许多选
        /// </summary>
        public static readonly DependencyProperty IsMultipleProperty =
            DependencyProperty.Register("IsMultiple", typeof(bool), typeof(DatePickerExV3), new PropertyMetadata(false));

        /// <summary>
        /// 是否允许跳日期
        /// </summary>
        public bool UseSkipMonth
        {
            get
            {
                return (bool)this.GetValue(UseSkipMonthProperty);
            }
            set
            {
                this.SetValue(UseSkipMonthProperty, value);
            }
        }
        /// <summary>
        /// 是否允许跳日期
        /// </summary>
        public static readonly DependencyProperty UseSkipMonthProperty =
          DependencyProperty.Register("UseSkipMonth", typeof(bool), typeof(DatePickerExV3), new PropertyMetadata(true));
        #endregion

        #region 初始化
        /// <summary>
        /// Public so callers can refill the grid themselves; it indexes DayList by cell position,
        /// so the cells must already exist.
        /// </summary>
        public void Init()
        {
            if (null != this.Panel)
            {
                int key = 0;//RadioButton的key
                bool nextMonth = false;//表示转到了下一月的起始

                //取得第一天是星期几
                DayOfWeek week = new DateTime(DTime.Year, DTime.Month, 1).DayOfWeek;
                //如果第一天不是星期天,在日期控件中向前移
                int weekAhead = 0;
                // DayOfWeek numbers Sunday as 0, so Tuesday through Saturday give 1 to 5 leading
                // previous-month cells, Sunday gives 6, and Monday a full row of 7.
                if (week == DayOfWeek.Monday) weekAhead = 7;
                else if (week == DayOfWeek.Sunday) weekAhead = 6;
                else weekAhead = (int)week - 1;


                //上个月份中的天数
                int lastDay = DateTime.DaysInMonth(DTime.AddMonths(-1).Year, DTime.AddMonths(-1).Month);
                //DateTime.Month一个月一共有多少天
                int allDay = DateTime.DaysInMonth(DTime.Year, DTime.Month);

                int rowCount = this.Panel.RowDefinitions.Count;
                int columnCount = this.Panel.ColumnDefinitions.Count;

                //Grid里放置的时间
                int setDay = 1;
                // For example, with a 28-day previous month and a month starting on Saturday,
                // weekAhead is 5, so this starts at 24 and the first row shows 24 to 28, then 1
                // and 2.
                int previewSetDay = lastDay - weekAhead + 1;

                DayControl dayControl;
                for (int m = 0; m < rowCount; m++)
                {
                    for (int n = 0; n < columnCount; n++)
                    {
                        if (setDay > allDay)
                        {
                            setDay = 1;
                            nextMonth = true;
                        }

                        dayControl = DayList[key];
                        dayControl = DayList[key];

                        //设置是否可以操作
                        dayControl.IsEnabled = true;

                        //键
                        dayControl.Key = setDay;

                        // newTime is midnight of the date the cell shows. Key was taken from
                        // setDay before the first-row check, so leading previous-month cells carry
                        // 1 rather than the day they show.
                        DateTime newTime;
                        if (nextMonth == false)//表示是本月
                        {
                            //给时间
                            newTime = new DateTime(DTime.Year, DTime.Month, setDay);
                        }
                        else//表示是下月
                        {
                            //给时间
                            newTime = new DateTime(DTime.AddMonths(1).Year, DTime.AddMonths(1).Month, setDay);

                            dayControl.IsEnabled = false;
                        }
                        if (m == 0)
                        {
                            if (previewSetDay <= lastDay)
                            {
                                //给时间
                                newTime = new DateTime(DTime.AddMonths(-1).Year, DTime.AddMonths(-1).Month, previewSetDay);


                                dayControl.IsEnabled = false;
                            }
                            else { setDay++; }
                        }
                        else { setDay++; }



                        // Cell dates have a zero time of day, so BindClassesID only matches keys
                        // that are exact midnights.
                        dayControl.DTime = newTime;


                        key++;
                        previewSetDay++;
                    }
                }
            }
        }
       
        /// <summary>
        /// 绑定课程
        /// </summary>
        public void BindClassesID(Dictionary<DateTime, Tuple<int, SolidColorBrush>> timeDic)
        {
            // Entries whose date is not shown in the grid are skipped, and cells missing from
            // timeDic keep whatever ClassesID and DayBrush they already had.
            foreach (KeyValuePair<DateTime, Tuple<int, SolidColorBrush>> tuple in timeDic)
            {
                // Each DayDic read rebuilds the dictionary from DayList, so this happens up to
                // three times per entry.
                if (this.DayDic.ContainsKey(tuple.Key))
                {
                    this.DayDic[tuple.Key].ClassesID = tuple.Value.Item1;
                    this.DayDic[tuple.Key].DayBrush = tuple.Value.Item2;
                }
            }
        }
        #endregion
    }
}
