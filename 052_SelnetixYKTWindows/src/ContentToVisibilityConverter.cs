/*
 * Maps a bound value to visibility: null gives Visible and any other value gives Collapsed, so the
 * element shows only while the content is null. ConvertBack returns the value unchanged.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Selnetix.YKT.Windows
{
    public class ContentToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == null ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
