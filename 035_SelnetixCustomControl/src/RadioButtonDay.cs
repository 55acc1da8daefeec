/*
 * A radio button that carries one day's display data for DatePickerEx and DatePickerExV2: day
 * number, festival text, and holiday, festival and spacing values as dependency properties, plus a
 * Key that those pickers set to the cell's row-major grid index. Cells added to the same panel
 * without a GroupName act as one radio group.
 */
using System.Windows;

namespace Selnetix.CustomControl
{
    public class RadioButtonDay : System.Windows.Controls.RadioButton
    {
        public RadioButtonDay()
        {
        }

        /// <summary>
        /// This sets Day and Festival in one step; the pickers use the parameterless constructor
        /// and fill these values in Init.
        /// </summary>
        public RadioButtonDay(int day, string festival)
        {
            this.Day = day;
            this.Festival = festival;
        }

        #region 属性
        /// <summary>
        /// 索引
        /// </summary>
        public int Key { get; set; }

        /// <summary>
        /// 日
        /// </summary>
        public int Day
        {
            get
            {
                // Day is 0 until Init assigns it. In DatePickerExV2 the Checked handler builds a
                // date from it, so it must be a valid day of DTime's month there.
                return (int)this.GetValue(DayProperty);
            }
            set
            {
                this.SetValue(DayProperty, value);
            }
        }
        public static readonly DependencyProperty DayProperty =
            DependencyProperty.Register("Day", typeof(int), typeof(RadioButtonDay), new PropertyMetadata(0));

        public string Festival
        {
            get
            {
                // Festival is empty until Init fills it, and Init overwrites it on every refill.
                return (string)this.GetValue(FestivalProperty);
            }
            set
            {
                this.SetValue(FestivalProperty, value);
            }
        }
        public static readonly DependencyProperty FestivalProperty =
            DependencyProperty.Register("Festival", typeof(string), typeof(RadioButtonDay), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 是否为假日
        /// </summary>
        public bool IsHoliday
        {
            get
            {
                return (bool)this.GetValue(IsHolidayProperty);
            }
            set
            {
                this.SetValue(IsHolidayProperty, value);
            }
        }
        public static readonly DependencyProperty IsHolidayProperty =
            DependencyProperty.Register("IsHoliday", typeof(bool), typeof(RadioButtonDay),
            new PropertyMetadata(false));

        /// <summary>
        /// 是否为节日
        /// </summary>
        public bool IsFestival
        {
            get
            {
                // IsFestival is false by default; Init resets it on each refill and sets it only
                // when a ChineseCalendarHelperV2 name for the cell's date is non-blank.
                return (bool)this.GetValue(IsFestivalProperty);
            }
            set
            {
                this.SetValue(IsFestivalProperty, value);
            }
        }
        public static readonly DependencyProperty IsFestivalProperty =
            DependencyProperty.Register("IsFestival", typeof(bool), typeof(RadioButtonDay),
            new PropertyMetadata(false));

        /// <summary>
        /// 决定间距
        /// </summary>
        public Thickness DayThickness
        {
            get
            {
                return (Thickness)this.GetValue(DayThicknessProperty);
            }
            set
            {
                this.SetValue(DayThicknessProperty, value);
            }
        }
        public static readonly DependencyProperty DayThicknessProperty =
            DependencyProperty.Register("DayThickness", typeof(Thickness), typeof(RadioButtonDay),
            new PropertyMetadata(null));

        #endregion
    }
}
