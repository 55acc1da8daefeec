/*
 * Clock and date display made from template parts: the year, month, day, hour, minute, second and
 * week combo boxes each receive the DTime value, both when DTime changes and when the template is
 * applied. With IsOpenTimer set, a DispatcherTimer created on a DTime change ticks every second.
 * Each tick writes DTime again, either from the system clock or by adding one second, and that
 * write reruns the change callback that refreshes the parts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media;

namespace Selnetix.CustomControl
{
    [TemplatePart(Name = "PART_Hour", Type = typeof(TimeComboBox))]
    [TemplatePart(Name = "PART_Minute", Type = typeof(TimeComboBox))]
    [TemplatePart(Name = "PART_Day", Type = typeof(TimeComboBox))]
    [TemplatePart(Name = "PART_Month", Type = typeof(TimeComboBox))]
    [TemplatePart(Name = "PART_Block2", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_Year", Type = typeof(YearComboBox))]
    [TemplatePart(Name = "PART_Sec", Type = typeof(TimeComboBox))]
    [TemplatePart(Name = "PART_Week", Type = typeof(TimeComboBox))]
    [TemplatePart(Name = "PART_Block1", Type = typeof(TextBlock))]
    public class TimeControl : Control
    {
        /// <summary>
        /// 时间
        /// </summary>
        public static readonly DependencyProperty DTimeProperty = DependencyProperty.Register("DTime", typeof(DateTime), typeof(TimeControl), new PropertyMetadata(DateTime.MinValue, (o, e) =>
        {
            TimeControl uc = o as TimeControl;
            DateTime time = (DateTime)e.NewValue;
            // Only PART_Year is checked before all seven parts are written. Before the template is
            // applied no parts are found, and OnApplyTemplate copies the value later.
            if (uc.YearCtr != null)
            {
                uc.YearCtr.DTime = time;
                uc.MonthCtr.DTime = time;
                uc.DayCtr.DTime = time;
                uc.HourCtr.DTime = time;
                uc.MinuteCtr.DTime = time;
                uc.SecCtr.DTime = time;
                uc.WeekCtr.DTime = time;
            }
            // The timer is created once, lazily, on a DTime change made while IsOpenTimer is true,
            // so setting IsOpenTimer alone starts nothing. Because the callback fires only when
            // the value differs, DTime must be set to something other than its current value.
            // IsOpenTimer has no callback, so clearing it doesn't stop a running timer.
            if (uc.IsOpenTimer && uc.CurrentTimer == null)
            {
                uc.CurrentTimer = new DispatcherTimer();
                // TimeSpan(days, hours, minutes, seconds), so one tick per second.
                uc.CurrentTimer.Interval = new TimeSpan(0, 0, 0, 1);
                uc.CurrentTimer.Tick += uc.currentTimer_Tick;
                uc.CurrentTimer.Start();
            }
        }));
        /// <summary>
        /// 时间模式
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(TimeMode), typeof(TimeControl), new PropertyMetadata(TimeMode.HM));
        /// <summary>
        /// 是否启用计时器
        /// </summary>
        public static readonly DependencyProperty IsOpenTimerProperty = DependencyProperty.Register("IsOpenTimer", typeof(bool), typeof(TimeControl), new PropertyMetadata(false));
        /// <summary>
        /// 时间前景色
        /// </summary>
        public static readonly DependencyProperty TimeForegroundProperty = DependencyProperty.Register("TimeForeground", typeof(SolidColorBrush), typeof(TimeControl), new PropertyMetadata(new SolidColorBrush(Colors.White)));
        /// <summary>
        /// 使用系统时间
        /// </summary>
        public static readonly DependencyProperty IsSysTimeProperty = DependencyProperty.Register("IsSysTime", typeof(bool), typeof(TimeControl), new PropertyMetadata(false));

        /// <summary>
        /// Each part property looks the element up by name on every access instead of keeping it.
        /// Block1 and Block2 are not written by this class.
        /// </summary>
        protected TextBlock Block1
        {
            get
            {
                return CommHelper.GetWidget<TextBlock>(this, "PART_Block1");
            }
        }
        protected TextBlock Block2
        {
            get
            {
                return CommHelper.GetWidget<TextBlock>(this, "PART_Block2");
            }
        }
        protected YearComboBox YearCtr
        {
            get
            {
                return CommHelper.GetWidget<YearComboBox>(this, "PART_Year");
            }
        }
        protected TimeComboBox MonthCtr
        {
            get
            {
                return CommHelper.GetWidget<TimeComboBox>(this, "PART_Month");
            }
        }
        protected TimeComboBox DayCtr
        {
            get
            {
                return CommHelper.GetWidget<TimeComboBox>(this, "PART_Day");
            }
        }
        protected TimeComboBox HourCtr
        {
            get
            {
                return CommHelper.GetWidget<TimeComboBox>(this, "PART_Hour");
            }
        }
        protected TimeComboBox MinuteCtr
        {
            get
            {
                return CommHelper.GetWidget<TimeComboBox>(this, "PART_Minute");
            }
        }
        protected TimeComboBox SecCtr
        {
            get
            {
                return CommHelper.GetWidget<TimeComboBox>(this, "PART_Sec");
            }
        }
        protected TimeComboBox WeekCtr
        {
            get
            {
                return CommHelper.GetWidget<TimeComboBox>(this, "PART_Week");
            }
        }

        /// <summary>
        /// Holds the single timer started by the DTime callback. It is null until then and is not
        /// replaced once created.
        /// </summary>
        public DispatcherTimer CurrentTimer { get; private set; }

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime DTime
        {
            get { return (DateTime)this.GetValue(DTimeProperty); }
            set { this.SetValue(DTimeProperty, value); }
        }
        /// <summary>
        /// 时间模式
        /// </summary>
        public TimeMode Mode
        {
            get { return (TimeMode)this.GetValue(ModeProperty); }
            set { this.SetValue(ModeProperty, value); }
        }
        /// <summary>
        /// 是否启用计时器
        /// </summary>
        public bool IsOpenTimer
        {
            get { return (bool)this.GetValue(IsOpenTimerProperty); }
            set { this.SetValue(IsOpenTimerProperty, value); }
        }
        /// <summary>
        /// 时间前景色
        /// </summary>
        public SolidColorBrush TimeForeground
        {
            get { return (SolidColorBrush)this.GetValue(TimeForegroundProperty); }
            set { this.SetValue(TimeForegroundProperty, value); }
        }
        /// <summary>
        /// 使用系统时间
        /// </summary>
        public bool IsSysTime
        {
            get { return (bool)this.GetValue(IsSysTimeProperty); }
            set { this.SetValue(IsSysTimeProperty, value); }
        }

        /// <summary>
        /// 加载模板
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Pushes the current DTime into the newly created parts, since a DTime set before the
            // template existed found no parts to update.
            if (YearCtr != null)
            {
                YearCtr.DTime = DTime;
                MonthCtr.DTime = DTime;
                DayCtr.DTime = DTime;
                HourCtr.DTime = DTime;
                MinuteCtr.DTime = DTime;
                SecCtr.DTime = DTime;
                WeekCtr.DTime = DTime;
            }
        }

        /// <summary>
        /// Each tick writes DTime, which runs the change callback and refreshes every part; the
        /// timer is not recreated because CurrentTimer is already set. Without IsSysTime the value
        /// counts on from whatever DTime held, so 23:59:59 moves to 00:00:00 of the next day.
        /// </summary>
        private void currentTimer_Tick(object sender, EventArgs e)
        {
            if (IsSysTime)
                DTime = DateTime.Now;
            else
                DTime = DTime.AddSeconds(1);
        }
    }
}
