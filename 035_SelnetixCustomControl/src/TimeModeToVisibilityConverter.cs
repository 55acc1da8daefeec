/*
 * Binding converter that maps a TimeMode value and an integer ConverterParameter to Visible or
 * Collapsed, so one TimeMode setting can show or hide each numbered element bound with it. The
 * parameter picks the element, and each mode lists which numbers are collapsed while all others
 * stay visible. Conversion works one way only.
 */
using Selnetix.CustomControl;
using System;
using System.Windows;
using System.Windows.Data;

namespace Selnetix.CustomControl
{
    public class TimeModeToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed TimeMode, because null throws on the unboxing cast. The
            // parameter must be text or a number that int.Parse accepts, or a FormatException or
            // null reference error is thrown.
            TimeMode timeMode = (TimeMode)value;
            int p = int.Parse(parameter.ToString());

            switch (timeMode)
            {
                // YMDWHMS shows every element, whatever the parameter.
                case TimeMode.YMDWHMS: return Visibility.Visible;
                case TimeMode.YMDWHM: return (p == 9 || p == 10) ? Visibility.Collapsed : Visibility.Visible;
                case TimeMode.YMDHMS: return p == 11 ? Visibility.Collapsed : Visibility.Visible;
                case TimeMode.YMDW:
                    switch (p)
                    {
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                            return Visibility.Collapsed;
                        default: return Visibility.Visible;
                    }
                case TimeMode.YMDH:
                    switch (p)
                    {
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                            return Visibility.Collapsed;
                        default: return Visibility.Visible;
                    }
                // For example, YMDHM with parameter "10" returns Collapsed, and with "4" returns
                // Visible.
                case TimeMode.YMDHM:
                    switch (p)
                    {
                        case 9:
                        case 10:
                        case 11:
                            return Visibility.Collapsed;
                        default: return Visibility.Visible;
                    }
                case TimeMode.YMD:
                    switch (p)
                    {
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                            return Visibility.Collapsed;
                        default: return Visibility.Visible;
                    }
                case TimeMode.HM:
                    switch (p)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 9:
                        case 10:
                        case 11:
                            return Visibility.Collapsed;
                        default: return Visibility.Visible;
                    }
                case TimeMode.HMS:
                default:
                    // HMS and any TimeMode not listed above share this table, which collapses 1 to
                    // 5 and 11.
                    switch (p)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 11:
                            return Visibility.Collapsed;
                        default: return Visibility.Visible;
                    }

            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns false whatever the input; no TimeMode is rebuilt from a Visibility.
            return false;
        }
        #endregion
    }
}
