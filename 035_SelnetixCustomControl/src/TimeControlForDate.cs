/*
 * A year/month/day display built from three template combo boxes and three separator text blocks.
 * Setting DTime pushes the value into the year, month and day parts. If IsOpenTimer is already
 * true at that point, it also creates a one-second DispatcherTimer whose ticks set DTime to the
 * current time, which refreshes the parts again. Language switches the separators between Chinese
 * text and dashes. OnApplyTemplate replays both DTime and Language, so values set before the
 * template exists still reach the parts, while Loaded and Unloaded resume and stop an existing
 * timer.
 */
namespace Selnetix.CustomControl
{
    using System.Windows;
    using System.Windows.Controls;
    using System;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Selnetix.Language;
    using System.ComponentModel;

    /// <summary>
    /// 日期控件
    /// </summary>
    [TemplatePart(Name = "PART_Block2", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_Block1", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_Month", Type = typeof(TimeComboBox))]
    [TemplatePart(Name = "PART_Day", Type = typeof(TimeComboBox))]
    [TemplatePart(Name = "PART_Year", Type = typeof(YearComboBox))]
    [TemplatePart(Name = "PART_Block3", Type = typeof(TextBlock))]
    public class TimeControlForDate : Control
    {
        #region 属性
        public static readonly DependencyProperty DTimeProperty =
            DependencyProperty.Register("DTime", typeof(DateTime), typeof(TimeControlForDate),
            new PropertyMetadata(DateTime.MinValue, (o,e) =>{
                            // The whole callback is skipped in the designer, so no parts are
                            // updated and no timer starts there.
                            TimeControlForDate tc = o as TimeControlForDate;
                            if (!DesignerProperties.GetIsInDesignMode(tc))
                            {
                                DateTime currentValue = (DateTime)e.NewValue;
                                // A present year part is taken to mean the month and day parts are
                                // present too.
                                if (tc.YearCtr != null)
                                {
                                    tc.YearCtr.DTime = currentValue;
                                    tc.MonthCtr.DTime = currentValue;
                                    tc.DayCtr.DTime = currentValue;
                                }
                                // The timer is created at most once and only from this callback.
                                // IsOpenTimer has no callback, so turning it on does nothing until
                                // DTime next changes to a different value. Each tick sets DTime
                                // again, which reenters here but finds CurrentTimer already set.
                                if (tc.IsOpenTimer && tc.CurrentTimer == null)
                                {
                                    tc.CurrentTimer = new DispatcherTimer();
                                    // The arguments are days, hours, minutes and seconds, so the
                                    // interval is one second.
                                    tc.CurrentTimer.Interval = new TimeSpan(0, 0, 0, 1);
                                    tc.CurrentTimer.Tick += new EventHandler(tc.currentTimer_Tick);
                                    tc.CurrentTimer.Start();
                                }
                            }
                        }));

        public static readonly DependencyProperty LanguageProperty =
            DependencyProperty.Register("Language", typeof(TimeLanguage), typeof(TimeControlForDate),
            new PropertyMetadata(TimeLanguage.English, (o, e) =>
            {
                TimeControlForDate tc = o as TimeControlForDate;

                if (!DesignerProperties.GetIsInDesignMode(tc))
                {
                    // Without the template the change is skipped here; OnApplyTemplate
                    // reapplies the current value once the template is present.
                    if (tc.Block1 != null)
                    {
                        TimeLanguage currentValue = (TimeLanguage)e.NewValue;
                        switch (currentValue)
                        {
                            // Chinese makes the third block visible and fills the second and third
                            // blocks with localized strings.
                            case TimeLanguage.Chinese:
                                tc.Block3.Visibility = Visibility.Visible;
                                tc.Block1.Text = "年";
                                tc.Block2.Text = LanguageManager.GetString(CommKey.Comm_Key1402);
                                tc.Block3.Text = LanguageManager.GetString(CommKey.Comm_Key1409);
                                break;
                            // English puts dashes in the first two blocks and collapses the third.
                            // Any other value leaves the blocks as they were.
                            case TimeLanguage.English:
                                tc.Block1.Text = "-";
                                tc.Block2.Text = "-";
                                tc.Block3.Visibility = System.Windows.Visibility.Collapsed;
                                break;
                        }
                    }
                }
            }));


        /// <summary>
        /// No change callback; the value is read only when DTime changes.
        /// </summary>
        public static readonly DependencyProperty IsOpenTimerProperty =
            DependencyProperty.Register("IsOpenTimer", typeof(bool), typeof(TimeControlForDate), new PropertyMetadata(false));


        /////<summary>
        /////  检索或设置前景色
        /////</summary>
        public static readonly DependencyProperty TimeForegroundProperty =
            DependencyProperty.Register("TimeForeground", typeof(SolidColorBrush), typeof(TimeControlForDate),
                                        new PropertyMetadata(new SolidColorBrush(Colors.White)));
        #region 属性
        /// <summary>
        /// 获取第一块控件
        /// </summary>
        protected TextBlock Block1
        {
            get
            {
                // Looked up by name on each access; the Language callback treats a null Block1 as
                // meaning the template is absent.
                return CommHelper.GetWidget<TextBlock>(this, "PART_Block1");
            }
        }

        /// <summary>
        /// 获取第二块控件
        /// </summary>
        protected TextBlock Block2
        {
            get
            {
                return CommHelper.GetWidget<TextBlock>(this, "PART_Block2");
            }
        }
        /// <summary>
        /// 获取第三块控件
        /// </summary>
        protected TextBlock Block3
        {
            get
            {
                return CommHelper.GetWidget<TextBlock>(this, "PART_Block3");
            }
        }
        /// <summary>
        /// 获取年控件
        /// </summary>
        protected YearComboBox YearCtr
        {
            get
            {
                return CommHelper.GetWidget<YearComboBox>(this, "PART_Year");
            }
        }

        /// <summary>
        /// 获取月控件
        /// </summary>
        protected TimeComboBox MonthCtr
        {
            get
            {
                return CommHelper.GetWidget<TimeComboBox>(this, "PART_Month");
            }
        }

        /// <summary>
        /// 获取天控件
        /// </summary>
        protected TimeComboBox DayCtr
        {
            get
            {
                return CommHelper.GetWidget<TimeComboBox>(this, "PART_Day");
            }
        }


        /// <summary>
        /// 当前使用的计时器
        /// </summary>
        public DispatcherTimer CurrentTimer { get; private set; }
        
        /// <summary>
        /// 获取或设置显示的时间
        /// </summary>
        public DateTime DTime
        {
            get { return (DateTime)GetValue(DTimeProperty); }
            set { SetValue(DTimeProperty, value); }
        }

        #endregion

        /// <summary>
        /// 获取或设置语言设置
        /// </summary>
        public TimeLanguage Language
        {
            get { return (TimeLanguage)GetValue(LanguageProperty); }
            set { SetValue(LanguageProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否开启计时器
        /// </summary>
        public bool IsOpenTimer
        {
            get { return (bool)GetValue(IsOpenTimerProperty); }
            set { this.SetValue(IsOpenTimerProperty, value); }
        }


        /// <summary>
        /// 获取或设置显示时间的颜色
        /// </summary>
        public SolidColorBrush TimeForeground
        {
            get { return (SolidColorBrush)GetValue(TimeForegroundProperty); }
            set { SetValue(TimeForegroundProperty, value); }
        }
        #endregion
        #region 方法

        /// <summary>
        /// 控件卸载时停止计时器，重新加载时恢复
        /// </summary>
        public TimeControlForDate()
        {
            // Unloading only stops the timer without discarding it, so loading again restarts the
            // same timer.
            this.Loaded += (s, e) => { if (CurrentTimer != null) CurrentTimer.Start(); };
            this.Unloaded += (s, e) => { if (CurrentTimer != null) CurrentTimer.Stop(); };
        }

        /// <summary>
        /// 注册模板完成回调方法
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Copies the current DTime into the parts because the DTime callback skips them while
            // the template is absent.
            if (YearCtr != null)
            {
                YearCtr.DTime = this.DTime;
                MonthCtr.DTime = this.DTime;
                DayCtr.DTime = this.DTime;
            }
            // The callback is invoked by hand with the current value as both old and new, because
            // assigning the property its existing value would not raise it.
            PropertyChangedCallback languageChanged = LanguageProperty.GetMetadata(this).PropertyChangedCallback;
            if (languageChanged != null)
            {
                languageChanged(this, new DependencyPropertyChangedEventArgs(LanguageProperty, this.Language, this.Language));
            }
        }

        /// <summary>
        /// 计数器的更新函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void currentTimer_Tick(object sender, EventArgs e)
        {
            // Setting DTime reenters its callback, which refreshes the three parts.
            DTime = DateTime.Now;
        }

        #endregion

    }
}
