/*
 * An hour/minute/second display over three template combo boxes. DTime's callback copies the value
 * into the hour, minute and second parts when the template is present. If IsOpenTimer is true at
 * that point, it also starts a one-second DispatcherTimer that keeps setting DTime to the current
 * time. OnApplyTemplate copies DTime into parts created after it was set, and Loaded and Unloaded
 * resume and stop any existing timer.
 */
namespace Selnetix.CustomControl
{
    using System.Windows;
    using System.Windows.Controls;
    using System;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// 具体时间控件,此控件可编辑
    /// </summary>
    [TemplatePart(Name = "PART_Week", Type = typeof(TimeComboBox))]
    [TemplatePart(Name = "PART_Sec", Type = typeof(TimeComboBox))]
    [TemplatePart(Name = "PART_Hour", Type = typeof(TimeComboBox))]
    [TemplatePart(Name = "PART_Minute", Type = typeof(TimeComboBox))]
    public class TimeControlForTime : Control
    {
        public static readonly DependencyProperty DTimeProperty =
            DependencyProperty.Register("DTime", typeof(DateTime), typeof(TimeControlForTime),
            new PropertyMetadata(DateTime.MinValue, (o, e) =>
                        {
                            TimeControlForTime tc = o as TimeControlForTime;
                            DateTime currentValue = (DateTime)e.NewValue;
                            // A present hour part is taken to mean the minute and second parts
                            // exist as well; before the template only the timer logic runs.
                            if (tc.HourCtr != null)
                            {
                                tc.HourCtr.DTime = currentValue;
                                tc.MinuteCtr.DTime = currentValue;
                                tc.SecCtr.DTime = currentValue;
                            }
                            // Created once, and only if IsOpenTimer is already true when DTime
                            // changes, because IsOpenTimer has no callback of its own. Ticks
                            // reenter this callback without creating another timer.
                            if (tc.IsOpenTimer && tc.CurrentTimer == null)
                            {
                                tc.CurrentTimer = new DispatcherTimer();
                                tc.CurrentTimer.Interval = new TimeSpan(0, 0, 0, 1);
                                tc.CurrentTimer.Tick += new EventHandler(tc.currentTimer_Tick);
                                tc.CurrentTimer.Start();
                            }

                        }));


        /// <summary>
        /// Defaults to HM; this class runs no code when Mode changes.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof(TimeMode), typeof(TimeControlForTime), new PropertyMetadata(TimeMode.HM));

        public static readonly DependencyProperty IsOpenTimerProperty =
            DependencyProperty.Register("IsOpenTimer", typeof(bool), typeof(TimeControlForTime), new PropertyMetadata(false));


        /////<summary>
        /////  检索或设置前景色
        /////</summary>
        public static readonly DependencyProperty TimeForegroundProperty =
            DependencyProperty.Register("TimeForeground", typeof(SolidColorBrush), typeof(TimeControlForTime),
                                        new PropertyMetadata(new SolidColorBrush(Colors.White)));
        #region 属性

        /// <summary>
        /// 获取小时控件
        /// </summary>
        protected TimeComboBox HourCtr
        {
            get
            {
                return CommHelper.GetWidget<TimeComboBox>(this, "PART_Hour");
            }
        }

        /// <summary>
        /// 获取分钟控件
        /// </summary>
        protected TimeComboBox MinuteCtr
        {
            get
            {
                return CommHelper.GetWidget<TimeComboBox>(this, "PART_Minute");
            }
        }


        /// <summary>
        /// 获取秒控件
        /// </summary>
        protected TimeComboBox SecCtr
        {
            get
            {
                return CommHelper.GetWidget<TimeComboBox>(this, "PART_Sec");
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
        /// 控件显示时间的模式
        /// </summary>
        public TimeMode Mode
        {
            get { return (TimeMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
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
        #region 方法

        /// <summary>
        /// 构造函数,控件卸载时暂停计时器,重新加载时恢复
        /// </summary>
        public TimeControlForTime()
        {
            // Unload stops rather than discards the timer, so Loaded can restart it.
            this.Loaded += (s, e) => { if (CurrentTimer != null) CurrentTimer.Start(); };
            this.Unloaded += (s, e) => { if (CurrentTimer != null) CurrentTimer.Stop(); };
        }

        /// <summary>
        /// 注册模板完成回调方法
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Needed because the DTime callback skips the parts until the template exists.
            if (HourCtr != null)
            {
                HourCtr.DTime = this.DTime;
                MinuteCtr.DTime = this.DTime;
                SecCtr.DTime = this.DTime;
            }
        }

        /// <summary>
        /// 计数器的更新函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void currentTimer_Tick(object sender, EventArgs e)
        {
            // Writing DTime goes through its callback, which updates the three combo boxes.
            DTime = DateTime.Now;
        }

        #endregion

    }
}
